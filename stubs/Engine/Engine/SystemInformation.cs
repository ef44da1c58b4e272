// Stand-in for the Delta engine's device information: no phone, the language comes from this machine's culture.
using System.Globalization;

namespace Delta.Engine
{
	public static class SystemInformation
	{
		/// <summary>Phone-sized screen; a host may set it, there is no real device to measure.</summary>
		public static bool IsSmallDevice { get; set; }

		/// <summary>Culture name such as "en-US"; English when the culture is the invariant one.</summary>
		public static string GetDeviceLanguage()
		{
			string name = CultureInfo.CurrentUICulture.Name;
			return name.Length > 0 ? name : "en";
		}

		/// <summary>There is no screen that could dim.</summary>
		public static void SetKeepScreenOn(bool keepOn)
		{
		}
	}
}
