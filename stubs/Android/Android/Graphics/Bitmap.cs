// Stand-in for Mono.Android's Android.Graphics.Bitmap (named as a type only).
namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
	}
}
