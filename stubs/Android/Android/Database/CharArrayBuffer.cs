// Stand-in for Mono.Android's Android.Database.CharArrayBuffer (named as a type only).
namespace Android.Database
{
	public class CharArrayBuffer : Java.Lang.Object
	{
	}
}
