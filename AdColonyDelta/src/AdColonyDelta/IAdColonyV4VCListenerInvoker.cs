/*
 * Connects the Java reward listener to .NET in both directions. The invoker wraps a Java
 * implementation so .NET code can call it and relays Java calls to .NET implementations, keeping a
 * global class reference and cached method ID as the ad listener invoker does. The implementor is
 * a Java peer, created through its no-argument constructor, that turns each reward callback into a
 * .NET event raised with the stored sender and an AdColonyV4VCEventArgs.
 */
using System;
using Android.Runtime;

namespace AdColonyDelta
{
	[global::Android.Runtime.Register ("com/jirbo/adcolony/AdColonyV4VCListener", DoNotGenerateAcw=true)]
	internal class IAdColonyV4VCListenerInvoker : global::Java.Lang.Object, global::AdColonyDelta.IAdColonyV4VCListener
    {
		/// <summary>
		/// Used only by Validate to reject handles that are not AdColonyV4VCListener instances.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/jirbo/adcolony/AdColonyV4VCListener");
		IntPtr class_ref;
		
		public static global::AdColonyDelta.IAdColonyV4VCListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AdColonyDelta.IAdColonyV4VCListener> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.jirbo.adcolony.AdColonyV4VCListener"));
			return handle;
		}
		
		protected override void Dispose (bool disposing)
		{
			// The reset to zero after deletion makes a second Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
		
		public IAdColonyV4VCListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference is made global so it outlives this JNI frame, and the local
			// reference is freed right away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAdColonyV4VCListenerInvoker); }
		}
		
		static Delegate cb_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the interface's connector string. The delegate is created on the
		/// first request and cached.
		/// </summary>
		static Delegate GetOnAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_Handler ()
		{
			if (cb_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_ == null)
				cb_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_);
			return cb_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_;
		}

		static void n_OnAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Neither handle is owned here because of DoNotTransfer. The call goes to whichever
			// .NET object implements the interface.
			global::AdColonyDelta.IAdColonyV4VCListener __this = global::Java.Lang.Object.GetObject<global::AdColonyDelta.IAdColonyV4VCListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AdColonyDelta.AdColonyV4VCReward p0 = global::Java.Lang.Object.GetObject<global::AdColonyDelta.AdColonyV4VCReward> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdColonyV4VCReward (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_;
		public unsafe void OnAdColonyV4VCReward (global::AdColonyDelta.AdColonyV4VCReward p0)
		{
			// Looked up lazily per instance through class_ref, so it needs an instance that has
			// not been disposed.
			if (id_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_ == IntPtr.Zero)
				id_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_ = JNIEnv.GetMethodID (class_ref, "onAdColonyV4VCReward", "(Lcom/jirbo/adcolony/AdColonyV4VCReward;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_, __args);
		}
		
    }

    /// <summary>
    /// Carries the reward into a .NET event; handlers read it through the P0 property.
    /// </summary>
    public class AdColonyV4VCEventArgs : global::System.EventArgs
    {
        public AdColonyV4VCEventArgs (global::AdColonyDelta.AdColonyV4VCReward p0)
        {
            this.p0 = p0;
        }

        global::AdColonyDelta.AdColonyV4VCReward p0;
        public global::AdColonyDelta.AdColonyV4VCReward P0 {
            get { return p0; }
        }
    }

    /// <summary>
    /// Registered under a Java name in the mono/ package. When Java code calls the listener, the
    /// call reaches OnAdColonyV4VCReward on this object.
    /// </summary>
    [global::Android.Runtime.Register ("mono/com/jirbo/adcolony/AdColonyV4VCListenerImplementor")]
    internal sealed class IAdColonyV4VCListenerImplementor : global::Java.Lang.Object, global::AdColonyDelta.IAdColonyV4VCListener {
        /// <summary>
        /// Passed as the sender on every handler call.
        /// </summary>
        object sender;

        /// <summary>
        /// A public field, so subscribers are added and removed on it directly; null means there
        /// are no subscribers.
        /// </summary>
        public EventHandler<AdColonyV4VCEventArgs> Handler;
    
        /// <summary>
        /// The Java peer is allocated first. TransferLocalRef hands its local reference to the
        /// base, and FinishCreateInstance then runs the Java no-argument constructor.
        /// </summary>
        public IAdColonyV4VCListenerImplementor (object sender)
            : base (
                global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/jirbo/adcolony/AdColonyV4VCListenerImplementor", "()V"),
                JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
            this.sender = sender;
        }

        public void OnAdColonyV4VCReward (global::AdColonyDelta.AdColonyV4VCReward p0)
        {
            // The handler is copied to a local first, so a handler removed by another thread
            // between the check and the call cannot cause a null invocation.
            var __h = Handler;
            if (__h != null)
                __h (sender, new global::AdColonyDelta.AdColonyV4VCEventArgs (p0));
        }

        /// <summary>
        /// Returns true once every handler has been removed; value must not be null.
        /// </summary>
        internal static bool __IsEmpty (IAdColonyV4VCListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
