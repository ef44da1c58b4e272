/*
 * Turns the Java availability callback into a managed event: Java calls
 * OnAdColonyAdAvailabilityChange on the implementor's peer, which raises Handler with the stored
 * sender and both arguments wrapped in AdColonyAdAvailabilityEventArgs.
 */
using System;
using Android.Runtime;

namespace AdColonyDelta
{
	/// <summary>
	/// Carries an availability change into the AdColony.AdAvailability event.
	/// </summary>
	public class AdColonyAdAvailabilityEventArgs : global::System.EventArgs
	{
		public AdColonyAdAvailabilityEventArgs(bool p0, string p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		bool p0;
		string p1;
		public bool P0 {
			get { return p0; }
		}
		public string P1 {
			get { return p1; }
		}
	}

	/// <summary>
	/// Java-side availability listener whose callback is forwarded to a managed EventHandler.
	/// </summary>
	[global::Android.Runtime.Register("mono/com/jirbo/adcolony/AdColonyAdAvailabilityListenerImplementor")]
	internal sealed class IAdColonyAdAvailabilityListenerImplementor : global::Java.Lang.Object, global::AdColonyDelta.IAdColonyAdAvailabilityListener
	{
		object sender;

		public EventHandler<AdColonyAdAvailabilityEventArgs> Handler;

		/// <summary>
		/// StartCreateInstance builds the Java peer with its no-argument constructor, the base
		/// takes over the local reference, and FinishCreateInstance completes construction on
		/// Handle.
		/// </summary>
		public IAdColonyAdAvailabilityListenerImplementor(object sender)
			: base(
				global::Android.Runtime.JNIEnv.StartCreateInstance("mono/com/jirbo/adcolony/AdColonyAdAvailabilityListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance(Handle, "()V");
			this.sender = sender;
		}

		public void OnAdColonyAdAvailabilityChange(bool p0, string p1)
		{
			// Handler is read once, so a handler removed on another thread after the null check is
			// still called instead of the call throwing on null.
			var __h = Handler;
			if (__h != null)
				__h(sender, new global::AdColonyDelta.AdColonyAdAvailabilityEventArgs(p0, p1));
		}

		internal static bool __IsEmpty(IAdColonyAdAvailabilityListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
