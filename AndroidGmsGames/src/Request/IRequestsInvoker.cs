/*
 * Lets managed code hold a Java object implementing com.google.android.gms.games.request.Requests
 * as an IRequests, and lets Java call into a managed IRequests implementation. The constructor
 * checks the incoming handle against the Requests class. It then keeps the object's runtime Java
 * class as a global reference, which Dispose releases. Each interface method has a pair of
 * members: a getter that creates and caches a delegate on first use, and a static n_ method. The
 * n_ method turns JNI handles into managed objects, calls the managed method, and hands any result
 * back to Java as a local JNI reference.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;


namespace Android.Gms.Games.Request {

	/// <summary>
	/// Binds this class to the Java Requests type; DoNotGenerateAcw keeps the build from emitting a
	/// Java class for it, since it only wraps objects that already exist on the Java side.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/gms/games/request/Requests", DoNotGenerateAcw=true)]
	internal class IRequestsInvoker : Java.Lang.Object, global::Android.Gms.Games.Request.IRequests {

		/// <summary>
		/// Looked up once, when the type is first initialized, and used by Validate to check every
		/// handle passed to the constructor before the base class takes it over.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/request/Requests");

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, which can be any class
		/// implementing Requests rather than the interface itself; this instance owns it until
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for a Java handle, reusing an existing one or creating a
		/// wrapper; transfer says whether that handle's reference is taken over or left with the
		/// caller.
		/// </summary>
		public static new global::Android.Gms.Games.Request.IRequests GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor's base call, so a handle that does not implement Requests is
		/// rejected before Java.Lang.Object stores it or takes ownership of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The error message names both the actual Java class of the instance and the expected
			// Requests class, for example when a handle for some unrelated object is passed in.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.request.Requests"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference taken in the constructor before the base class releases the
		/// object handle itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The check guards against deleting a null reference when the constructor never ran to
			// completion or Dispose is called twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			// Zeroing after deletion makes a second Dispose call skip the DeleteGlobalRef, so the
			// same reference is never freed twice.
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs on the handle first; only after the base constructor accepts it does the
		/// body read the class through Handle.
		/// </summary>
		public IRequestsInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			: base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only within the current JNI
			// frame, so it cannot be stored in a field as is.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// Promoting to a global reference lets class_ref outlive the current native frame and
			// stay usable for the life of this wrapper.
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local copy is no longer needed once the global one exists; deleting it keeps the
			// thread's local reference table from filling.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Reports the Java class captured in the constructor, so the base object works against the
		/// concrete class of this instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports this wrapper's managed type to the base object, paired with ThresholdClass
		/// above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (IRequestsInvoker); }
		}

		/// <summary>
		/// Kept in a static field so the delegate stays reachable, and is not collected, while Java
		/// holds the native entry point built from it.
		/// </summary>
		static Delegate cb_acceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		/// <summary>
		/// Builds the delegate on first request and returns the cached one afterwards; the same
		/// shape repeats for every method below.
		/// </summary>
		static Delegate GetAcceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_AcceptRequest so that a managed exception
			// thrown inside it is handled by the runtime rather than escaping across the JNI
			// boundary.
			if (cb_acceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_acceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_AcceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_acceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for Java calling acceptRequest on a managed implementation: jnienv and
		/// native__this come first, then one handle per Java argument, and the result is a JNI
		/// object handle.
		/// </summary>
		static IntPtr n_AcceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_requestId)
		{
			// DoNotTransfer because the incoming references belong to the JNI call frame; the
			// managed wrappers must not delete them.
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Converts the Java string handle into a managed string before the managed method sees
			// it.
			string requestId = JNIEnv.GetString (native_requestId, JniHandleOwnership.DoNotTransfer);
			// The managed result is converted to a new local reference, which Java receives as the
			// method's return value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AcceptRequest (apiClient, requestId));
			return __ret;
		}

		IntPtr id_acceptRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		static Delegate cb_acceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;
		static Delegate GetAcceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_Handler ()
		{
			if (cb_acceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ == null)
				cb_acceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_AcceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_);
			return cb_acceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;
		}

		/// <summary>
		/// Same flow as n_AcceptRequest, but the second argument is a java.util.List of request id
		/// strings.
		/// </summary>
		static IntPtr n_AcceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_requestIds)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JavaList<string>.FromJniHandle presents the Java list as an IList<string>, without
			// taking ownership of the incoming reference.
			global::System.Collections.Generic.IList<string> requestIds = Android.Runtime.JavaList<string>.FromJniHandle (native_requestIds, JniHandleOwnership.DoNotTransfer);
			// The managed AcceptRequests result is returned to Java as a local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AcceptRequests (apiClient, requestIds));
			return __ret;
		}

		IntPtr id_acceptRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;

		static Delegate cb_dismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		static Delegate GetDismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_dismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_dismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_dismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for dismissRequest with a single id; converts its arguments like n_AcceptRequest
		/// and returns the managed result as a local reference.
		/// </summary>
		static IntPtr n_DismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_requestId)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string requestId = JNIEnv.GetString (native_requestId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DismissRequest (apiClient, requestId));
			return __ret;
		}

		IntPtr id_dismissRequest_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		static Delegate cb_dismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;
		static Delegate GetDismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_Handler ()
		{
			if (cb_dismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ == null)
				cb_dismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_);
			return cb_dismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;
		}

		/// <summary>
		/// Bridge for dismissRequests; the id list is converted with JavaList&lt;string&gt;, as in
		/// n_AcceptRequests.
		/// </summary>
		static IntPtr n_DismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_requestIds)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<string> requestIds = Android.Runtime.JavaList<string>.FromJniHandle (native_requestIds, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DismissRequests (apiClient, requestIds));
			return __ret;
		}

		IntPtr id_dismissRequests_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_util_List_;

		static Delegate cb_getGameRequestsFromBundle_Landroid_os_Bundle_;
		static Delegate GetGetGameRequestsFromBundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_getGameRequestsFromBundle_Landroid_os_Bundle_ == null)
				cb_getGameRequestsFromBundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetGameRequestsFromBundle_Landroid_os_Bundle_);
			return cb_getGameRequestsFromBundle_Landroid_os_Bundle_;
		}

		/// <summary>
		/// Bridge for getGameRequestsFromBundle: takes a Bundle handle and returns a java.util.List
		/// of game requests.
		/// </summary>
		static IntPtr n_GetGameRequestsFromBundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extras)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The Bundle is wrapped without ownership, so the caller's reference stays valid after
			// this method returns.
			global::Android.OS.Bundle extras = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_extras, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JavaList<IGameRequest>.ToLocalJniHandle turns the managed list into a Java list
			// handle, because Java expects a java.util.List rather than a managed collection.
			IntPtr __ret = global::Android.Runtime.JavaList<global::Android.Gms.Games.Request.IGameRequest>.ToLocalJniHandle (__this.GetGameRequestsFromBundle (extras));
			return __ret;
		}

		IntPtr id_getGameRequestsFromBundle_Landroid_os_Bundle_;

		static Delegate cb_getGameRequestsFromInboxResponse_Landroid_content_Intent_;
		static Delegate GetGetGameRequestsFromInboxResponse_Landroid_content_Intent_Handler ()
		{
			if (cb_getGameRequestsFromInboxResponse_Landroid_content_Intent_ == null)
				cb_getGameRequestsFromInboxResponse_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetGameRequestsFromInboxResponse_Landroid_content_Intent_);
			return cb_getGameRequestsFromInboxResponse_Landroid_content_Intent_;
		}

		/// <summary>
		/// Bridge for getGameRequestsFromInboxResponse: takes an Intent handle and returns the
		/// extracted requests as a Java list, in the same way as the Bundle version.
		/// </summary>
		static IntPtr n_GetGameRequestsFromInboxResponse_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_response)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Intent response = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_response, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = global::Android.Runtime.JavaList<global::Android.Gms.Games.Request.IGameRequest>.ToLocalJniHandle (__this.GetGameRequestsFromInboxResponse (response));
			return __ret;
		}

		IntPtr id_getGameRequestsFromInboxResponse_Landroid_content_Intent_;

		static Delegate cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;
		static Delegate GetGetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Bridge for getInboxIntent: the only argument is the API client, and the managed result
		/// goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetInboxIntent (apiClient));
			return __ret;
		}

		IntPtr id_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_;
		static Delegate GetGetMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Bridge returning a primitive: the int from the managed method goes back to Java
		/// directly, with no handle conversion and no reference to release.
		/// </summary>
		static int n_GetMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetMaxLifetimeDays (apiClient);
			return __ret;
		}

		IntPtr id_getMaxLifetimeDays_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		static Delegate GetGetMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Same shape as n_GetMaxLifetimeDays: one client argument in, an int handed straight back
		/// to Java.
		/// </summary>
		static int n_GetMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetMaxPayloadSize (apiClient);
			return __ret;
		}

		IntPtr id_getMaxPayloadSize_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_;
		static Delegate GetGetSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_Handler ()
		{
			if (cb_getSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_ == null)
				cb_getSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_GetSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_);
			return cb_getSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_;
		}

		/// <summary>
		/// Parameters follow the Java signature: client, int type, byte[] payload, int lifetime in
		/// days, Bitmap icon and String description. The two ints arrive as plain values.
		/// </summary>
		static IntPtr n_GetSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, int theType, IntPtr native_payload, int requestLifetimeDays, IntPtr native_icon, IntPtr native_description)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// GetArray produces a managed byte[] from the Java array, typed explicitly as byte
			// since the handle alone does not carry the managed element type.
			byte[] payload = (byte[]) JNIEnv.GetArray (native_payload, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Android.Graphics.Bitmap icon = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_icon, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string description = JNIEnv.GetString (native_description, JniHandleOwnership.DoNotTransfer);
			// The managed method receives the converted payload; its result is turned into a local
			// reference before the array is written back.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetSendIntent (apiClient, theType, payload, requestLifetimeDays, icon, description));
			// Copies the managed payload back into the Java array after the call, so any change
			// the managed method made to the bytes is also seen by the Java caller; a null payload
			// skips the copy.
			if (payload != null)
				JNIEnv.CopyArray (payload, native_payload);
			return __ret;
		}

		IntPtr id_getSendIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayBILandroid_graphics_Bitmap_Ljava_lang_String_;

		static Delegate cb_loadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III;
		static Delegate GetLoadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_IIIHandler ()
		{
			if (cb_loadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III == null)
				cb_loadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, int, IntPtr>) n_LoadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III);
			return cb_loadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III;
		}

		/// <summary>
		/// Bridge for loadRequests: direction, types and sort order arrive as plain ints and are
		/// passed through unchanged, and only the client needs wrapping.
		/// </summary>
		static IntPtr n_LoadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, int requestDirection, int types, int sortOrder)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LoadRequests (apiClient, requestDirection, types, sortOrder));
			return __ret;
		}

		IntPtr id_loadRequests_Lcom_google_android_gms_common_api_GoogleApiClient_III;

		static Delegate cb_registerRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_;
		static Delegate GetRegisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_Handler ()
		{
			if (cb_registerRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_ == null)
				cb_registerRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_);
			return cb_registerRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_;
		}

		/// <summary>
		/// Bridge for registerRequestListener; it has no return value. The listener handle is
		/// wrapped as an IOnRequestReceivedListener, without ownership, before the managed method
		/// is called.
		/// </summary>
		static void n_RegisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_listener)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Request.IOnRequestReceivedListener listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IOnRequestReceivedListener> (native_listener, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RegisterRequestListener (apiClient, listener);
		}

		IntPtr id_registerRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_request_OnRequestReceivedListener_;

		static Delegate cb_unregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_;
		static Delegate GetUnregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_unregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_unregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_unregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Bridge for unregisterRequestListener: wraps the client and calls the managed method.
		/// Nothing is returned to Java.
		/// </summary>
		static void n_UnregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Request.IRequests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Request.IRequests> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.UnregisterRequestListener (apiClient);
		}

		IntPtr id_unregisterRequestListener_Lcom_google_android_gms_common_api_GoogleApiClient_;

	}
}
