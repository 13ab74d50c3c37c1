using System;

namespace BELVITOR
{
	/// <summary>
	/// This is an utility class of version comparison.
	/// </summary>
	public sealed class VersionIO
	{
		/// <summary>
		/// The private constructor blocks instances, so the comparison is only used statically.
		/// </summary>
		private VersionIO()
		{
		}

		/// <summary>
		/// This functions returns true if version1 is equal and or higher than version 2.
		/// </summary>
		/// <param name="version1">source version string</param>
		/// <param name="version2">out version string</param>
		/// <returns>true if version1 is equal and or higher than version 2 else false</returns>
		public static bool EqualOrHigher(string version1, string version2)
		{
			// A null or empty string on either side gives false, even when both sides are empty.
			if (string.IsNullOrEmpty(version1) || string.IsNullOrEmpty(version2))
			{
				return false;
			}

			// The split limit of 4 leaves any further dots inside the fourth part. "1.2.3.4.5"
			// yields "4.5" there, and int.Parse then throws a FormatException, which this method
			// does not catch.
			string[] ver1 = version1.Split(new char[] { '.' }, 4);
			string[] ver2 = version2.Split(new char[] { '.' }, 4);

			int major1 = 0, minor1 = 0, service1 = 0, build1 = 0;
			int major2 = 0, minor2 = 0, service2 = 0, build2 = 0;

			if (!string.IsNullOrEmpty(ver1[0])) major1 = int.Parse(ver1[0]);
			if (ver1.Length > 1 && !string.IsNullOrEmpty(ver1[1])) minor1 = int.Parse(ver1[1]);
			if (ver1.Length > 2 && !string.IsNullOrEmpty(ver1[2])) service1 = int.Parse(ver1[2]);
			if (ver1.Length > 3 && !string.IsNullOrEmpty(ver1[3])) build1 = int.Parse(ver1[3]);

			if (!string.IsNullOrEmpty(ver2[0])) major2 = int.Parse(ver2[0]);
			if (ver2.Length > 1 && !string.IsNullOrEmpty(ver2[1])) minor2 = int.Parse(ver2[1]);
			if (ver2.Length > 2 && !string.IsNullOrEmpty(ver2[2])) service2 = int.Parse(ver2[2]);
			if (ver2.Length > 3 && !string.IsNullOrEmpty(ver2[3])) build2 = int.Parse(ver2[3]);

			// Fields are compared from most to least significant. Only the last field uses >=, so
			// equal versions return true. For example, "16.0.4266.1001" against "16.0.4229.1000"
			// is true because service 4266 > 4229, and the build numbers are never looked at.
			if (major1 > major2 ||
				((major1 == major2) && (minor1 > minor2)) ||
				((major1 == major2) && (minor1 == minor2) && (service1 > service2)) ||
				((major1 == major2) && (minor1 == minor2) && (service1 == service2) && (build1 >= build2)))
			{
				return true;
			}

			return false;
		}
	}
}
