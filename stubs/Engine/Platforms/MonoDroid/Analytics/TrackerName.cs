// Stand-in for the Delta engine's Google Analytics tracker names.
namespace Delta.Platforms.MonoDroid.Analytics
{
	public enum TrackerName
	{
		AppTracker,
		EcommerceTracker,
	}
}
