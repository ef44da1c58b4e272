// Stand-in for the Delta engine's YouTube app hand-off: there is no YouTube app here.
using Android.Util;

namespace Delta.Platforms.MonoDroid
{
	public class YouTubeHelper
	{
		/// <summary>Whether the video plays in the YouTube app: never here, so callers open the website instead.</summary>
		public bool Play(string url)
		{
			Log.Info("YouTubeHelper", "No YouTube app to play " + url);
			return false;
		}
	}
}
