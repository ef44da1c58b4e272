// Stand-in for Mono.Android's Android.Runtime attributes, IJavaObject, JavaList<T> and ResourceIdManager.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	/// <summary>
	/// Imitates Android.Runtime interop types; JavaList&lt;T&gt; copies items through JNIEnv handle
	/// lookups.
	/// </summary>
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method |
		AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		/// <summary>
		/// Arguments are dropped here; Mono.Android's attribute keeps them as Name, Signature and
		/// Connector.
		/// </summary>
		public RegisterAttribute(string name) { }

		public RegisterAttribute(string name, string signature, string connector) { }

		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
	}

	public class JavaList<T> : List<T>
	{
		public JavaList(IEnumerable<T> items) : base(items) { }

		public static JavaList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			object items = JNIEnv.Lookup(handle);
			if (transfer != JniHandleOwnership.DoNotTransfer)
			{
				JNIEnv.DeleteLocalRef(handle);
			}
			return items is IEnumerable<T> list ? new JavaList<T>(list) : null;
		}

		public static IntPtr ToLocalJniHandle(IList<T> items)
		{
			return items == null ? IntPtr.Zero : JNIEnv.Register(new JavaList<T>(items));
		}
	}

	public static class ResourceIdManager
	{
		// The resource ids here are the ones compiled into Resource.*; there is no package to refresh them from.
		public static void UpdateIdValues() { }
	}
}
