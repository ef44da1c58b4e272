using Android.Runtime;

namespace AdColonyDelta
{
	/// <summary>
	/// Managed view of com.jirbo.adcolony.AdColonyV4VCReward, the reward handed to IAdColonyV4VCListener.
	/// </summary>
	[Register("com/jirbo/adcolony/AdColonyV4VCReward", DoNotGenerateAcw = true)]
	public class AdColonyV4VCReward : global::Java.Lang.Object
	{
	}
}
