// Stand-in for Mono.Android's Android.App: Activity, PendingIntent and the activity result codes.
using Android.Content;
using Android.OS;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	public class Activity : Context
	{
		// There is no other app here to start, so no result ever comes back.
		public virtual void StartIntentSenderForResult(IntentSender intent, int requestCode, Intent fillInIntent,
			int flagsMask, int flagsValues, int extraFlags)
		{
		}
	}

	public sealed class PendingIntent : Java.Lang.Object, IParcelable
	{
		public IntentSender IntentSender { get; } = new IntentSender();
	}
}
