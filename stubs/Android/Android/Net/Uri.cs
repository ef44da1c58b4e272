// Stand-in for Mono.Android's Android.Net.Uri.
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string uri;

		Uri(string uri) { this.uri = uri; }

		public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }

		public override string ToString() { return uri; }
	}
}
