// Stand-in for Mono.Android's JNI layer (Android.Runtime.JNIEnv and friends): there is no Java VM here, so a
// call into Java gives what an absent Java object gives (zero handle, null, 0, false). Handles that managed
// code makes (peers, strings, arrays, lists) are kept in a small table so they round-trip.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	// No Java method runs here, so an argument's value is never read.
	public struct JValue
	{
		public JValue(IntPtr handle) { }
		public JValue(IJavaObject value) { }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Gives back the same delegate, where Mono.Android wraps it in a new delegate that catches
		/// managed exceptions before they reach Java.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) { return dlg; }
	}

	public static unsafe class JNIEnv
	{
		#region Handle table
		static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
		static long lastHandle = 0x1000;

		static IntPtr NewHandle() { return new IntPtr(Interlocked.Increment(ref lastHandle)); }

		internal static IntPtr Register(object value)
		{
			if (value == null)
			{
				return IntPtr.Zero;
			}
			IntPtr handle = NewHandle();
			lock (handles)
			{
				handles[handle] = value;
			}
			return handle;
		}

		// A handle keeps the first peer registered for it.
		internal static void Register(IntPtr handle, Java.Lang.Object peer)
		{
			lock (handles)
			{
				if (!(handles.TryGetValue(handle, out object old) && old is Java.Lang.Object))
				{
					handles[handle] = peer;
				}
			}
		}

		internal static object Lookup(IntPtr handle)
		{
			lock (handles)
			{
				handles.TryGetValue(handle, out object value);
				return value;
			}
		}

		internal static void Unregister(IntPtr handle, object value)
		{
			lock (handles)
			{
				if (handles.TryGetValue(handle, out object old) && old == value)
				{
					handles.Remove(handle);
				}
			}
		}

		// A transferred or deleted reference to a string, array or list frees its entry; peers stay until disposed.
		static object Release(IntPtr handle, JniHandleOwnership transfer)
		{
			object value = Lookup(handle);
			if (transfer != JniHandleOwnership.DoNotTransfer && !(value is Java.Lang.Object))
			{
				Unregister(handle, value);
			}
			return value;
		}
		#endregion

		#region Classes and references
		public static IntPtr FindClass(string classname) { return IntPtr.Zero; }

		public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle == IntPtr.Zero)
			{
				cachedJniClassHandle = FindClass(className);
			}
			return cachedJniClassHandle;
		}

		public static IntPtr GetObjectClass(IntPtr jobject) { return IntPtr.Zero; }
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) { return false; }
		public static string GetClassNameFromInstance(IntPtr jobject) { return null; }
		/// <summary>
		/// Gives back the same handle, where a real VM makes a new reference. So deleting this
		/// global reference also frees the entry behind the local handle it came from, if that
		/// entry holds a string, array or list.
		/// </summary>
		public static IntPtr NewGlobalRef(IntPtr jobject) { return jobject; }
		public static void DeleteGlobalRef(IntPtr jobject) { Release(jobject, JniHandleOwnership.TransferGlobalRef); }
		public static void DeleteLocalRef(IntPtr jobject) { Release(jobject, JniHandleOwnership.TransferLocalRef); }
		public static IntPtr ToLocalJniHandle(IJavaObject value) { return value == null ? IntPtr.Zero : value.Handle; }
		#endregion

		#region Strings and arrays
		public static IntPtr NewString(string text) { return Register(text); }
		public static string GetString(IntPtr value, JniHandleOwnership transfer) { return Release(value, transfer) as string; }
		public static IntPtr NewArray<T>(T[] array) { return Register(array == null ? null : array.Clone()); }

		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			if (!(Release(array_ptr, transfer) is Array source))
			{
				return null;
			}
			Array result = Array.CreateInstance(element_type, source.Length);
			Array.Copy(source, result, source.Length);
			return result;
		}

		public static void CopyArray<T>(T[] src, IntPtr dest)
		{
			if (src != null && Lookup(dest) is T[] target)
			{
				Array.Copy(src, target, Math.Min(src.Length, target.Length));
			}
		}

		public static void CopyArray<T>(IntPtr src, T[] dest)
		{
			if (dest != null && Lookup(src) is T[] source)
			{
				Array.Copy(source, dest, Math.Min(source.Length, dest.Length));
			}
		}
		#endregion

		#region Methods and instances
		public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
		public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string signature) { return IntPtr.Zero; }

		// A managed peer (subclass or implementor) gets a handle of its own; a Java class that isn't here makes none.
		public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters) { return NewHandle(); }
		public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters) { return NewHandle(); }
		public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
		{
			return jclass == IntPtr.Zero ? IntPtr.Zero : NewHandle();
		}

		public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }
		public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { }
		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }
		public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod) { }
		public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) { }
		public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) { return IntPtr.Zero; }
		public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) { return IntPtr.Zero; }
		public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod) { return false; }
		public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) { return false; }
		public static int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) { return 0; }
		#endregion
	}
}
