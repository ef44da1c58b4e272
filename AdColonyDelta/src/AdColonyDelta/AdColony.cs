/*
 * Exposes the static methods of the Java class com/jirbo/adcolony/AdColony to C# through JNI.
 * Every member follows the same pattern: resolve the class handle through class_ref, look up a
 * method ID on first use and cache it in a static field, convert the arguments to JNI values, make
 * the static call, then release any local references it created. Java strings returned to C# are
 * turned into managed strings, and the wrapper takes ownership of the returned local reference.
 * The two events sit on top of the add/remove listener methods, so one listener object can carry
 * any number of managed handlers.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace AdColonyDelta
{
	/// <summary>
	/// The Register attribute maps this type onto the Java class named in it. DoNotGenerateAcw
	/// tells the build not to produce a Java wrapper class for this managed type.
	/// </summary>
	[Register("com/jirbo/adcolony/AdColony", DoNotGenerateAcw = true)]
	public class AdColony : global::Java.Lang.Object
	{

		/// <summary>
		/// Cached JNI class handle for the Java class. It starts as IntPtr.Zero and is filled in by
		/// the first FindClass call made through class_ref.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref
		{
			get
			{
				// FindClass takes the cache field by ref, so the class lookup runs only while the
				// field is still zero. After that, every caller reuses the same handle.
				return JNIEnv.FindClass("com/jirbo/adcolony/AdColony", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class and which managed type this wrapper
		/// matches. The base uses these to decide how to dispatch calls on instances.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return typeof(AdColony); }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists. The transfer value says
		/// whether this wrapper takes ownership of the given reference.
		/// </summary>
		protected AdColony(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Cached method ID of the Java no-argument constructor. It is resolved on the first direct
		/// construction of an AdColony and then reused.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/constructor[@name='AdColony' and count(parameter)=0]"
		[Register(".ctor", "()V", "")]
		public AdColony() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when this object is bound to an existing Java instance. In
			// that case no new Java object may be created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java instance is created from the subclass's own type
			// with the "()V" signature. This lets the Java side match the subclass rather than the
			// base class.
			if (GetType() != typeof(AdColony))
			{
				SetHandle(
						JNIEnv.StartCreateInstance(GetType(), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance(Handle, "()V");
				return;
			}

			// Looks up the constructor ID lazily, in the same way the static method IDs are looked
			// up.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
			// Creating the instance takes two steps: StartCreateInstance allocates the Java
			// object, and TransferLocalRef hands its local reference to this wrapper.
			// FinishCreateInstance must come after SetHandle, because it reads the Handle that
			// SetHandle stores.
			SetHandle(
					JNIEnv.StartCreateInstance(class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Getter and setter IDs are cached separately, because each side may be used first.
		/// </summary>
		static IntPtr id_getCustomID;
		static IntPtr id_setCustomID_Ljava_lang_String_;
		public static unsafe string CustomID
		{
			[global::Android.Runtime.RegisterAttribute("getCustomID", "()Ljava/lang/String;", "GetGetCustomIDHandler")]
			get
			{
				if (id_getCustomID == IntPtr.Zero)
					id_getCustomID = JNIEnv.GetStaticMethodID(class_ref, "getCustomID", "()Ljava/lang/String;");
				// The returned Java string becomes a managed string, and TransferLocalRef lets
				// GetString release the local reference it came from.
				return JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_getCustomID), JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.RegisterAttribute("setCustomID", "(Ljava/lang/String;)V", "GetSetCustomID_Ljava_lang_String_Handler")]
			set
			{
				if (id_setCustomID_Ljava_lang_String_ == IntPtr.Zero)
					id_setCustomID_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "setCustomID", "(Ljava/lang/String;)V");
				// The managed value is copied into a new Java string. The finally block deletes
				// that local reference even when the Java call throws, so repeated sets do not
				// pile up local references.
				IntPtr native_p0 = JNIEnv.NewString(value);
				try
				{
					JValue* __args = stackalloc JValue[1];
					__args[0] = new JValue(native_p0);
					JNIEnv.CallStaticVoidMethod(class_ref, id_setCustomID_Ljava_lang_String_, __args);
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_p0);
				}
			}
		}

		static IntPtr id_getDeviceID;
		static IntPtr id_setDeviceID_Ljava_lang_String_;
		public static unsafe string DeviceID
		{
			[global::Android.Runtime.RegisterAttribute("getDeviceID", "()Ljava/lang/String;", "GetGetDeviceIDHandler")]
			get
			{
				if (id_getDeviceID == IntPtr.Zero)
					id_getDeviceID = JNIEnv.GetStaticMethodID(class_ref, "getDeviceID", "()Ljava/lang/String;");
				// This works the same way as the CustomID getter, only against the static
				// getDeviceID method.
				return JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_getDeviceID), JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.RegisterAttribute("setDeviceID", "(Ljava/lang/String;)V", "GetSetDeviceID_Ljava_lang_String_Handler")]
			set
			{
				if (id_setDeviceID_Ljava_lang_String_ == IntPtr.Zero)
					id_setDeviceID_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "setDeviceID", "(Ljava/lang/String;)V");
				// This mirrors the CustomID setter: the new Java string is always freed in
				// finally.
				IntPtr native_p0 = JNIEnv.NewString(value);
				try
				{
					JValue* __args = stackalloc JValue[1];
					__args[0] = new JValue(native_p0);
					JNIEnv.CallStaticVoidMethod(class_ref, id_setDeviceID_Ljava_lang_String_, __args);
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_p0);
				}
			}
		}

		static IntPtr id_isTablet;
		public static bool IsTablet
		{
			[global::Android.Runtime.RegisterAttribute("isTablet", "()Z", "GetIsTabletHandler")]
			get
			{
				if (id_isTablet == IntPtr.Zero)
					id_isTablet = JNIEnv.GetStaticMethodID(class_ref, "isTablet", "()Z");
				// The boolean comes straight back from the static Java method. No references need
				// to be released.
				return JNIEnv.CallStaticBooleanMethod(class_ref, id_isTablet);
			}
		}

		static IntPtr id_activity;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='activity' and count(parameter)=0]"
		[Register("activity", "()Landroid/app/Activity;", "")]
		public static Android.App.Activity Activity()
		{
			if (id_activity == IntPtr.Zero)
				id_activity = JNIEnv.GetStaticMethodID(class_ref, "activity", "()Landroid/app/Activity;");
			// GetObject wraps the returned Java reference as a managed Activity and takes over the
			// local reference.
			return global::Java.Lang.Object.GetObject<Android.App.Activity>(JNIEnv.CallStaticObjectMethod(class_ref, id_activity), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached ID of the Java method that registers an availability listener. The AdAvailability
		/// event also relies on it.
		/// </summary>
		static IntPtr id_addAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='addAdAvailabilityListener' and count(parameter)=1 and parameter[1][@type='com.jirbo.adcolony.AdColonyAdAvailabilityListener']]"
		[Register("addAdAvailabilityListener", "(Lcom/jirbo/adcolony/AdColonyAdAvailabilityListener;)V", "")]
		public static unsafe void AddAdAvailabilityListener(global::AdColonyDelta.IAdColonyAdAvailabilityListener p0)
		{
			if (id_addAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_ == IntPtr.Zero)
				id_addAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_ = JNIEnv.GetStaticMethodID(class_ref, "addAdAvailabilityListener", "(Lcom/jirbo/adcolony/AdColonyAdAvailabilityListener;)V");
			JValue* __args = stackalloc JValue[1];
			// The listener is passed as a Java object reference. This method creates no local
			// reference, so there is nothing to release.
			__args[0] = new JValue(p0);
			JNIEnv.CallStaticVoidMethod(class_ref, id_addAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_, __args);
		}

		static IntPtr id_addV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='addV4VCListener' and count(parameter)=1 and parameter[1][@type='com.jirbo.adcolony.AdColonyV4VCListener']]"
		[Register("addV4VCListener", "(Lcom/jirbo/adcolony/AdColonyV4VCListener;)V", "")]
		public static unsafe void AddV4VCListener(global::AdColonyDelta.IAdColonyV4VCListener p0)
		{
			if (id_addV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_ == IntPtr.Zero)
				id_addV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_ = JNIEnv.GetStaticMethodID(class_ref, "addV4VCListener", "(Lcom/jirbo/adcolony/AdColonyV4VCListener;)V");
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallStaticVoidMethod(class_ref, id_addV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_, __args);
		}

		/// <summary>
		/// Takes no arguments and returns nothing; it is a plain forwarded static call.
		/// </summary>
		static IntPtr id_cancelVideo;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='cancelVideo' and count(parameter)=0]"
		[Register("cancelVideo", "()V", "")]
		public static void CancelVideo()
		{
			if (id_cancelVideo == IntPtr.Zero)
				id_cancelVideo = JNIEnv.GetStaticMethodID(class_ref, "cancelVideo", "()V");
			JNIEnv.CallStaticVoidMethod(class_ref, id_cancelVideo);
		}

		/// <summary>
		/// Cached ID of the four-argument configure method, which takes an Activity, two strings
		/// and a string array.
		/// </summary>
		static IntPtr id_configure_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='configure' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String[]']]"
		[Register("configure", "(Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/String;)V", "")]
		public static unsafe void Configure(Android.App.Activity p0, string p1, string p2, params string[] p3)
		{
			if (id_configure_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_String_ == IntPtr.Zero)
				id_configure_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "configure", "(Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/String;)V");
			// Both strings and the array are turned into new JNI references before the call. The
			// Activity is passed through as an existing Java object.
			IntPtr native_p1 = JNIEnv.NewString(p1);
			IntPtr native_p2 = JNIEnv.NewString(p2);
			IntPtr native_p3 = JNIEnv.NewArray(p3);
			try
			{
				// The order of the four JValue slots must follow the JNI signature: Activity,
				// String, String, String[].
				JValue* __args = stackalloc JValue[4];
				__args[0] = new JValue(p0);
				__args[1] = new JValue(native_p1);
				__args[2] = new JValue(native_p2);
				__args[3] = new JValue(native_p3);
				JNIEnv.CallStaticVoidMethod(class_ref, id_configure_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_String_, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p1);
				JNIEnv.DeleteLocalRef(native_p2);
				// The array is handled only when p3 is not null. CopyArray writes the Java array's
				// contents back into the managed array, and the local reference is then released.
				// For example, passing "a" and "b" creates a two-element Java array, and that
				// array is copied back into p3 after the call.
				if (p3 != null)
				{
					JNIEnv.CopyArray(native_p3, p3);
					JNIEnv.DeleteLocalRef(native_p3);
				}
			}
		}

		static IntPtr id_disable;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='disable' and count(parameter)=0]"
		[Register("disable", "()V", "")]
		public static void Disable()
		{
			if (id_disable == IntPtr.Zero)
				id_disable = JNIEnv.GetStaticMethodID(class_ref, "disable", "()V");
			JNIEnv.CallStaticVoidMethod(class_ref, id_disable);
		}

		/// <summary>
		/// This is another argument-free static call, with its method ID cached like the others.
		/// </summary>
		static IntPtr id_disableDECOverride;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='disableDECOverride' and count(parameter)=0]"
		[Register("disableDECOverride", "()V", "")]
		public static void DisableDECOverride()
		{
			if (id_disableDECOverride == IntPtr.Zero)
				id_disableDECOverride = JNIEnv.GetStaticMethodID(class_ref, "disableDECOverride", "()V");
			JNIEnv.CallStaticVoidMethod(class_ref, id_disableDECOverride);
		}

		static IntPtr id_getRemainingV4VCForZone_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='getRemainingV4VCForZone' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register("getRemainingV4VCForZone", "(Ljava/lang/String;)I", "")]
		public static unsafe int GetRemainingV4VCForZone(string p0)
		{
			if (id_getRemainingV4VCForZone_Ljava_lang_String_ == IntPtr.Zero)
				id_getRemainingV4VCForZone_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "getRemainingV4VCForZone", "(Ljava/lang/String;)I");
			// The zone string is converted, and its local reference is freed in finally after the
			// int result has been read.
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JValue* __args = stackalloc JValue[1];
				__args[0] = new JValue(native_p0);
				int __ret = JNIEnv.CallStaticIntMethod(class_ref, id_getRemainingV4VCForZone_Ljava_lang_String_, __args);
				return __ret;
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}

		static IntPtr id_get_images_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='get_images' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register("get_images", "(Ljava/lang/String;)V", "")]
		public static unsafe void Get_images(string p0)
		{
			if (id_get_images_Ljava_lang_String_ == IntPtr.Zero)
				id_get_images_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "get_images", "(Ljava/lang/String;)V");
			// This is a fire-and-forget call with one string argument; the string reference is
			// released afterwards.
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JValue* __args = stackalloc JValue[1];
				__args[0] = new JValue(native_p0);
				JNIEnv.CallStaticVoidMethod(class_ref, id_get_images_Ljava_lang_String_, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}

		static IntPtr id_isZoneV4VC_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='isZoneV4VC' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register("isZoneV4VC", "(Ljava/lang/String;)Z", "")]
		public static unsafe bool IsZoneV4VC(string p0)
		{
			if (id_isZoneV4VC_Ljava_lang_String_ == IntPtr.Zero)
				id_isZoneV4VC_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "isZoneV4VC", "(Ljava/lang/String;)Z");
			// The boolean result is captured inside try, so the string reference is freed in
			// finally before the value reaches the caller.
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JValue* __args = stackalloc JValue[1];
				__args[0] = new JValue(native_p0);
				bool __ret = JNIEnv.CallStaticBooleanMethod(class_ref, id_isZoneV4VC_Ljava_lang_String_, __args);
				return __ret;
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}

		/// <summary>
		/// Pause and Resume form a pair: pause takes no arguments, while resume must be passed an
		/// Activity.
		/// </summary>
		static IntPtr id_pause;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='pause' and count(parameter)=0]"
		[Register("pause", "()V", "")]
		public static void Pause()
		{
			if (id_pause == IntPtr.Zero)
				id_pause = JNIEnv.GetStaticMethodID(class_ref, "pause", "()V");
			JNIEnv.CallStaticVoidMethod(class_ref, id_pause);
		}

		/// <summary>
		/// This undoes AddAdAvailabilityListener for the same listener. The AdAvailability event's
		/// remove accessor calls it.
		/// </summary>
		static IntPtr id_removeAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='removeAdAvailabilityListener' and count(parameter)=1 and parameter[1][@type='com.jirbo.adcolony.AdColonyAdAvailabilityListener']]"
		[Register("removeAdAvailabilityListener", "(Lcom/jirbo/adcolony/AdColonyAdAvailabilityListener;)V", "")]
		public static unsafe void RemoveAdAvailabilityListener(global::AdColonyDelta.IAdColonyAdAvailabilityListener p0)
		{
			if (id_removeAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_ == IntPtr.Zero)
				id_removeAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_ = JNIEnv.GetStaticMethodID(class_ref, "removeAdAvailabilityListener", "(Lcom/jirbo/adcolony/AdColonyAdAvailabilityListener;)V");
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallStaticVoidMethod(class_ref, id_removeAdAvailabilityListener_Lcom_jirbo_adcolony_AdColonyAdAvailabilityListener_, __args);
		}

		/// <summary>
		/// This undoes AddV4VCListener. The V4VC event's remove accessor calls it.
		/// </summary>
		static IntPtr id_removeV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='removeV4VCListener' and count(parameter)=1 and parameter[1][@type='com.jirbo.adcolony.AdColonyV4VCListener']]"
		[Register("removeV4VCListener", "(Lcom/jirbo/adcolony/AdColonyV4VCListener;)V", "")]
		public static unsafe void RemoveV4VCListener(global::AdColonyDelta.IAdColonyV4VCListener p0)
		{
			if (id_removeV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_ == IntPtr.Zero)
				id_removeV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_ = JNIEnv.GetStaticMethodID(class_ref, "removeV4VCListener", "(Lcom/jirbo/adcolony/AdColonyV4VCListener;)V");
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallStaticVoidMethod(class_ref, id_removeV4VCListener_Lcom_jirbo_adcolony_AdColonyV4VCListener_, __args);
		}

		static IntPtr id_resume_Landroid_app_Activity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='resume' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
		[Register("resume", "(Landroid/app/Activity;)V", "")]
		public static unsafe void Resume(Android.App.Activity p0)
		{
			if (id_resume_Landroid_app_Activity_ == IntPtr.Zero)
				id_resume_Landroid_app_Activity_ = JNIEnv.GetStaticMethodID(class_ref, "resume", "(Landroid/app/Activity;)V");
			// The Activity reference is passed as it is. No local reference is created here, so
			// there is no try/finally.
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallStaticVoidMethod(class_ref, id_resume_Landroid_app_Activity_, __args);
		}

		static IntPtr id_statusForZone_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jirbo.adcolony']/class[@name='AdColony']/method[@name='statusForZone' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register("statusForZone", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string StatusForZone(string p0)
		{
			if (id_statusForZone_Ljava_lang_String_ == IntPtr.Zero)
				id_statusForZone_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "statusForZone", "(Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JValue* __args = stackalloc JValue[1];
				__args[0] = new JValue(native_p0);
				// Two references are in play: the returned Java string's reference passes to
				// GetString, and the argument's reference is deleted in finally.
				string __ret = JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_statusForZone_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}

		/// <summary>
		/// Factory that EventHelper calls to build the listener object when the first handler
		/// subscribes to AdAvailability.
		/// </summary>
		IAdColonyAdAvailabilityListenerImplementor __CreateIAdColonyAdAvailabilityListenerImplementor()
		{
			return new IAdColonyAdAvailabilityListenerImplementor(this);
		}

		/// <summary>
		/// Holds the current availability listener object weakly. An unsubscribed listener can then
		/// be collected, and a fresh one is created on the next subscription.
		/// </summary>
		WeakReference weak_implementor_AddAdAvailabilityListener;
		public event EventHandler<AdColonyAdAvailabilityEventArgs> AdAvailability
		{
			add
			{
				// If no live listener object exists, EventHelper creates one through the factory
				// and registers it with AddAdAvailabilityListener. In every case it appends the
				// handler to that object's Handler delegate.
				global::Java.Interop.EventHelper.AddEventHandler<global::AdColonyDelta.IAdColonyAdAvailabilityListener, global::AdColonyDelta.IAdColonyAdAvailabilityListenerImplementor>(
						ref weak_implementor_AddAdAvailabilityListener,
						__CreateIAdColonyAdAvailabilityListenerImplementor,
						AddAdAvailabilityListener,
						__h => __h.Handler += value);
			}
			remove
			{
				// Removes the handler from the listener object. When __IsEmpty reports that no
				// handlers remain, the listener is unregistered through
				// RemoveAdAvailabilityListener.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::AdColonyDelta.IAdColonyAdAvailabilityListener, global::AdColonyDelta.IAdColonyAdAvailabilityListenerImplementor>(
						ref weak_implementor_AddAdAvailabilityListener,
						global::AdColonyDelta.IAdColonyAdAvailabilityListenerImplementor.__IsEmpty,
						RemoveAdAvailabilityListener,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory for the listener object that backs the V4VC event.
		/// </summary>
		IAdColonyV4VCListenerImplementor __CreateIAdColonyV4VCListenerImplementor()
		{
			return new IAdColonyV4VCListenerImplementor(this);
		}

		/// <summary>
		/// Weak reference to the current V4VC listener object. It plays the same role as the
		/// availability one, but for V4VC.
		/// </summary>
		WeakReference weak_implementor_AddV4VCListener;
		public event EventHandler<AdColonyV4VCEventArgs> V4VC
		{
			add
			{
				// On the first subscription, this creates the listener object and registers it
				// through AddV4VCListener. Later handlers are added to that same object.
				global::Java.Interop.EventHelper.AddEventHandler<global::AdColonyDelta.IAdColonyV4VCListener, global::AdColonyDelta.IAdColonyV4VCListenerImplementor>(
						ref weak_implementor_AddV4VCListener,
						__CreateIAdColonyV4VCListenerImplementor,
						AddV4VCListener,
						__h => __h.Handler += value);
			}
			remove
			{
				// Removes the handler, and unregisters the listener through RemoveV4VCListener
				// once it has no handlers left.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::AdColonyDelta.IAdColonyV4VCListener, global::AdColonyDelta.IAdColonyV4VCListenerImplementor>(
						ref weak_implementor_AddV4VCListener,
						global::AdColonyDelta.IAdColonyV4VCListenerImplementor.__IsEmpty,
						RemoveV4VCListener,
						__h => __h.Handler -= value);
			}
		}
	}
}
