// Stand-in for Mono.Android's Java.Lang.Object: the managed peer of a Java object, found again by its handle.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject
	{
		IntPtr handle;

		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }

		public IntPtr Handle { get { return handle; } }
		protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
		protected virtual Type ThresholdType { get { return typeof(Object); } }

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero)
			{
				JNIEnv.Register(value, this);
			}
		}

		// Without a VM no wrapper can be made for a Java object; only a registered peer is found.
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return JNIEnv.Lookup(handle) as T;
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T>(handle, transfer);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			JNIEnv.Unregister(handle, this);
			handle = IntPtr.Zero;
		}
	}
}
