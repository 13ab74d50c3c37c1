namespace BELDADEX
{
	/// <summary>
	/// Product ids of the licence file (&lt;productid&gt;, parsed as a number by LicenseInfo) and its product
	/// type of a paid licence. Each id is one LicenseInfo.GetSNBusinessEdition maps to an edition: 0 free,
	/// 4x0 business, 4x4 personal, 430/431 the business and manager licences a trial is made with,
	/// 3005xxxxx the partner editions.
	/// </summary>
	public sealed class ProductType
	{
		public const string Product_Free = "0";
		public const string Product_Trial = "430";
		public const string Product_ManagerTrial = "431";
		public const string Product_Paid = "paid";

		public const string Product_Business1 = "400";
		public const string Product_Business2 = "410";
		public const string Product_Business3 = "420";

		public const string Product_Personal0 = "404";
		public const string Product_Personal1 = "414";
		public const string Product_Personal2 = "424";
		public const string Product_Personal3 = "300577230";
		public const string Product_Personal4 = "300588230";
		public const string Product_Personal5 = "300577231";

		public const string Product_BusinessBIT = "300577232";
		public const string Product_BusinessData = "300578670";
		public const string Product_BusinessGold = "300581039";
		public const string Product_BusinessSilber = "300608322";

		private ProductType() { }
	}
}
