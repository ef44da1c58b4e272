// Stand-in for Mono.Android's Android.Net.Uri: nothing here reads a Uri back, so it keeps no text.
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		public static Uri FromFile(Java.IO.File file) { return new Uri(); }
	}
}
