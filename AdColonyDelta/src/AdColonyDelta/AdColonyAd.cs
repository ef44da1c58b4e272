using Android.Runtime;

namespace AdColonyDelta
{
	/// <summary>
	/// Managed view of com.jirbo.adcolony.AdColonyAd, the ad handed to IAdColonyAdListener callbacks.
	/// </summary>
	[Register("com/jirbo/adcolony/AdColonyAd", DoNotGenerateAcw = true)]
	public class AdColonyAd : global::Java.Lang.Object
	{
	}
}
