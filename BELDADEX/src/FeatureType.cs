namespace BELDADEX
{
	/// <summary>
	/// Statistic keys of the features whose use is counted (GUIInterface.InsertStat).
	/// </summary>
	public sealed class FeatureType
	{
		public const string FeatureRemoveFolder = "FeatureRemoveFolder";
		public const string FeatureDownloadUpdate = "FeatureDownloadUpdate";

		private FeatureType() { }
	}

	/// <summary>
	/// Statistic values telling how a counted feature ended.
	/// </summary>
	public sealed class FeatureResult
	{
		public const string Success = "success";
		public const string Failure = "failure";

		private FeatureResult() { }
	}
}
