/*
 * Declares the managed form of a Java ad listener with two callbacks, each taking an AdColonyAd.
 * The Register attributes map each callback to its Java name, its JNI signature and the invoker
 * handler that relays Java calls to .NET implementations.
 */
using System;
using Android.Runtime;

namespace AdColonyDelta
{
	[global::Android.Runtime.Register ("com/jirbo/adcolony/AdColonyAdListener", "", "AdColonyDelta.IAdColonyAdListenerInvoker")]
	public interface IAdColonyAdListener : global::Android.Runtime.IJavaObject, IDisposable
	{
		[global::Android.Runtime.Register ("onAdColonyAdAttemptFinished", "(Lcom/jirbo/adcolony/AdColonyAd;)V", "GetOnAdColonyAdAttemptFinished_Lcom_jirbo_adcolony_AdColonyAd_Handler:AdColonyDelta.IAdColonyAdListenerInvoker, AdColonyBinding")]
		void OnAdColonyAdAttemptFinished (global::AdColonyDelta.AdColonyAd p0);
		
		[global::Android.Runtime.Register ("onAdColonyAdStarted", "(Lcom/jirbo/adcolony/AdColonyAd;)V", "GetOnAdColonyAdStarted_Lcom_jirbo_adcolony_AdColonyAd_Handler:AdColonyDelta.IAdColonyAdListenerInvoker, AdColonyBinding")]
		void OnAdColonyAdStarted (global::AdColonyDelta.AdColonyAd p0);
	}
	
}
