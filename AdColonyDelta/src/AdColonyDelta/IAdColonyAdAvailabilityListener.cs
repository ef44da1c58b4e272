/*
 * Declares the managed form of a Java listener that is told when ad availability changes, tied by
 * its Register attribute to the Java interface and an invoker type.
 */
using System;
using Android.Runtime;

namespace AdColonyDelta
{
	[global::Android.Runtime.Register ("com/jirbo/adcolony/AdColonyAdAvailabilityListener", "", "AdColonyDelta.IAdColonyAdAvailabilityListenerInvoker")]
	public interface IAdColonyAdAvailabilityListener : global::Android.Runtime.IJavaObject, IDisposable
	{
		/// <summary>
		/// The JNI signature takes a Java boolean and a String and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("onAdColonyAdAvailabilityChange", "(ZLjava/lang/String;)V", "GetOnAdColonyAdAvailabilityChange_ZLjava_lang_String_Handler:AdColonyDelta.IAdColonyAdAvailabilityListenerInvoker, AdColonyBinding")]
		void OnAdColonyAdAvailabilityChange (bool p0, string p1);
	}
}
