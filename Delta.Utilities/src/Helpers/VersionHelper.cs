using System;

namespace Delta.Utilities.Helpers
{
	/// <summary>System.Version Helper. Turns the version into a short int string to save space.</summary>
	public static class VersionHelper
	{
		/// <summary>Turns the version into a short int string to save space.</summary>
		public static int ToShortInt(this System.Version version)
		{
			// We need special protection code for when not all major/minor/build/... are set.
			return (Math.Max (0, version.Major) * 100 + Math.Max(0, version.Minor) * 10 + Math.Max(0, version.Build));
		}
	}
}
