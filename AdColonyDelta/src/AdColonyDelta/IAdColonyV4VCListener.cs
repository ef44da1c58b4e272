using System;
using Android.Runtime;

namespace AdColonyDelta
{
	/// <summary>
	/// Binds the Java reward listener interface to IAdColonyV4VCListenerInvoker for Java-created
	/// instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/jirbo/adcolony/AdColonyV4VCListener", "", "AdColonyDelta.IAdColonyV4VCListenerInvoker")]
    public interface IAdColonyV4VCListener : global::Android.Runtime.IJavaObject, IDisposable
    {
        /// <summary>
        /// The handler name here must match the static method in the invoker exactly.
        /// </summary>
        [global::Android.Runtime.Register ("onAdColonyV4VCReward", "(Lcom/jirbo/adcolony/AdColonyV4VCReward;)V", "GetOnAdColonyV4VCReward_Lcom_jirbo_adcolony_AdColonyV4VCReward_Handler:AdColonyDelta.IAdColonyV4VCListenerInvoker, AdColonyBinding")]
        void OnAdColonyV4VCReward (global::AdColonyDelta.AdColonyV4VCReward p0);
    }
}
