/*
 * Wraps a Java object that implements the ad listener so .NET code can call it, and relays calls
 * from Java into .NET implementations. The constructor checks the handle's type and keeps the
 * object's Java class as a global reference, which the cached method IDs and Dispose depend on.
 * Each callback works in two directions: a public method looks up its method ID once and calls
 * through JNI, and a static n_ method, reached through a cached delegate, resolves the managed
 * target and forwards the argument.
 */
using System;
using Android.Runtime;

namespace AdColonyDelta
{
	[global::Android.Runtime.Register ("com/jirbo/adcolony/AdColonyAdListener", DoNotGenerateAcw=true)]
	internal class IAdColonyAdListenerInvoker : global::Java.Lang.Object, global::AdColonyDelta.IAdColonyAdListener
	{
		/// <summary>
		/// Resolved once, when the type is first initialized, and used only by Validate to check
		/// handles.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/jirbo/adcolony/AdColonyAdListener");
		/// <summary>
		/// Global reference to the wrapped object's runtime class; it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;
		
		public static global::AdColonyDelta.IAdColonyAdListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AdColonyDelta.IAdColonyAdListener> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor stores the handle, so an object of the wrong type
			// is rejected with InvalidCastException and never wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref)) {
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.jirbo.adcolony.AdColonyAdListener"));
			}

			return handle;
		}
		
		protected override void Dispose (bool disposing)
		{
			// The guard and the reset to zero keep a second Dispose from deleting the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
		
		public IAdColonyAdListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference, and the local one is freed at once so
			// the local reference table does not fill up.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAdColonyAdListenerInvoker); }
		}
		
		static Delegate cb_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the connector string on the interface method. It builds the native
		/// callback delegate on the first request and reuses it after that.
		/// </summary>
		static Delegate GetOnAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_Handler ()
		{
			if (cb_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_ == null)
				cb_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_);
			return cb_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_;
		}

		static void n_OnAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer leaves both JNI references owned by the caller. The managed peer and
			// the argument are looked up, and the call goes to the .NET implementation.
			global::AdColonyDelta.IAdColonyAdListener __this = global::Java.Lang.Object.GetObject<global::AdColonyDelta.IAdColonyAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AdColonyDelta.AdColonyAd p0 = global::Java.Lang.Object.GetObject<global::AdColonyDelta.AdColonyAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdColonyAdAttemptFinished (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_;
		public unsafe void OnAdColonyAdAttemptFinished (global::AdColonyDelta.AdColonyAd p0)
		{
			// The method ID is looked up on the first call and cached per instance. The lookup
			// uses class_ref, so it must not run after Dispose has set class_ref to zero.
			if (id_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_ == IntPtr.Zero)
				id_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_ = JNIEnv.GetMethodID (class_ref, "onAdColonyAdAttemptFinished", "(Lcom/jirbo/adcolony/AdColonyAd;)V");
			// One JValue slot on the stack holds the single object argument passed to
			// CallVoidMethod.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_onAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_, __args);
		}
		
		static Delegate cb_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_;
#pragma warning disable 0169
		/// <summary>
		/// Works the same way as the attempt-finished handler above, but for the started callback.
		/// </summary>
		static Delegate GetOnAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_Handler ()
		{
			if (cb_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_ == null)
				cb_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_);
			return cb_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_;
		}

		static void n_OnAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AdColonyDelta.IAdColonyAdListener __this = global::Java.Lang.Object.GetObject<global::AdColonyDelta.IAdColonyAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AdColonyDelta.AdColonyAd p0 = global::Java.Lang.Object.GetObject<global::AdColonyDelta.AdColonyAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdColonyAdStarted (p0);
		}
#pragma warning restore 0169

		IntPtr id_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_;
		public unsafe void OnAdColonyAdStarted (global::AdColonyDelta.AdColonyAd p0)
		{
			if (id_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_ == IntPtr.Zero)
				id_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_ = JNIEnv.GetMethodID (class_ref, "onAdColonyAdStarted", "(Lcom/jirbo/adcolony/AdColonyAd;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_onAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_, __args);
		}
		
	}
}
