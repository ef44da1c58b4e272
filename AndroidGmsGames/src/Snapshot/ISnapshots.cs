/*
 * Lets Java code call into a managed object that implements ISnapshots, and wraps a Java object of
 * the Snapshots interface for managed callers. The invoker checks that a handle really is a
 * Snapshots instance before the base object takes it. It keeps a global reference to the
 * instance's runtime class until Dispose releases it. For each interface method there is a pair: a
 * lazily built static delegate with its getter, and a static n_ method. The n_ method turns the
 * raw JNI handles into managed objects, calls the matching ISnapshots member on the resolved
 * target, and turns any object result back into a JNI handle.
 */
using System;
using Android.Runtime;


using Android.Gms.Common.Apis;
using Android.OS;

namespace Android.Gms.Games.Snapshot
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games.snapshot']/interface[@name='Snapshots']"
	[global::Android.Runtime.Register("com/google/android/gms/games/snapshot/Snapshots", DoNotGenerateAcw=true)]
	internal partial class ISnapshotsInvoker : global::Java.Lang.Object, global::Android.Gms.Games.Snapshot.ISnapshots {

		/// <summary>
		/// Resolved once, when the type is initialized, and shared by all instances; Validate uses
		/// it only for the instance check. Dispose releases class_ref but not this reference, so it
		/// lives as long as the type does.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/snapshot/Snapshots");

		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped object, which can be a
		/// subclass or an implementing class rather than the interface itself. It is set in the
		/// constructor, returned by ThresholdClass, and deleted and zeroed in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Maps a raw handle to a managed ISnapshots through the runtime's peer lookup; transfer
		/// tells that lookup what to do with the caller's reference, so callers that still own the
		/// handle pass DoNotTransfer.
		/// </summary>
		public static global::Android.Gms.Games.Snapshot.ISnapshots GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (handle, transfer);
		}

		/// <summary>
		/// Called inside the base-constructor argument list, so a wrong handle throws before
		/// Java.Lang.Object ever stores it. For example, a handle to an android.os.Bundle fails,
		/// and the message names the Bundle class and
		/// com.google.android.gms.games.snapshot.Snapshots.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.snapshot.Snapshots"));
			// Returning the same handle unchanged is what lets the check sit inline in the base
			// initializer.
			return handle;
		}

		/// <summary>
		/// Releases the class reference before the base object releases the instance handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check together with the reset below makes a second Dispose a no-op for
			// class_ref instead of deleting the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Runs last, so the base disposal logic sees this wrapper with its class reference
			// already gone.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first, so by the time this body runs, Handle is known to refer to a
		/// Snapshots instance.
		/// </summary>
		public ISnapshotsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only in the current JNI
			// frame.
			var __jniType = JNIEnv.GetObjectClass (Handle);
			// Promoting it to a global reference lets ThresholdClass use it long after this
			// constructor returns.
			class_ref = JNIEnv.NewGlobalRef (__jniType);
			// The local reference has been replaced by the global one, so it is freed at once
			// rather than kept in the local reference table.
			JNIEnv.DeleteLocalRef (__jniType);
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the wrapped instance's own runtime class for its JNI
		/// calls, instead of the interface class held in java_class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass so the base object treats this invoker type as the managed
		/// side of that class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ISnapshotsInvoker); }
		}


		/// <summary>
		/// Static and shared by every instance; it stays null until the handler getter below is
		/// first asked for it.
		/// </summary>
		static Delegate cb_commitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_;
		/// <summary>
		/// Builds the delegate on the first request and returns the same cached one on every later
		/// request.
		/// </summary>
		static Delegate GetCommitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Handler ()
		{
			// The Func type arguments are, in order: JNI env, this, the client, the snapshot, the
			// metadata change, and the returned handle, which gives five IntPtr inputs and one
			// IntPtr result.
			if (cb_commitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_ == null)
				cb_commitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CommitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_);
			return cb_commitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_;
		}

		/// <summary>
		/// Entry point for a Java call to commitAndClose; the suffix after the name spells the Java
		/// parameter types in JNI descriptor form.
		/// </summary>
		static IntPtr n_CommitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_snapshot, IntPtr native_metadataChange)
		{
			// The jnienv overload resolves the Java receiver to its managed ISnapshots.
			// DoNotTransfer leaves the incoming local reference owned by the calling JNI frame.
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshot snapshot = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshot> (native_snapshot, JniHandleOwnership.DoNotTransfer);
			// Each object argument is wrapped the same way without taking ownership, so the Java
			// caller's references are not freed here.
			global::Android.Gms.Games.Snapshot.SnapshotMetadataChange metadataChange = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.SnapshotMetadataChange> (native_metadataChange, JniHandleOwnership.DoNotTransfer);
			// Calls the managed implementation and converts the object it returns into a new local
			// JNI reference that the Java caller receives.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CommitAndClose (apiClient, snapshot, metadataChange));
			return __ret;
		}

		IntPtr id_commitAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_;

		static Delegate cb_delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;
		/// <summary>
		/// Same lazy caching as the commitAndClose handler, but the delegate shape has only two
		/// arguments: client and metadata.
		/// </summary>
		static Delegate GetDelete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_Handler ()
		{
			if (cb_delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ == null)
				cb_delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_);
			return cb_delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;
		}

		/// <summary>
		/// Receives the snapshot metadata as ISnapshotMetadata and hands the result of Delete back
		/// to Java as a local handle.
		/// </summary>
		static IntPtr n_Delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_metadata)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshotMetadata metadata = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshotMetadata> (native_metadata, JniHandleOwnership.DoNotTransfer);
			// The managed Delete result is converted just as in n_CommitAndClose, so Java gets a
			// local reference it can use right away.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Delete (apiClient, metadata));
			return __ret;
		}

		IntPtr id_delete_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;

		static Delegate cb_discardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_;
		/// <summary>
		/// Unlike the other handlers, this one is built on an Action because the Java method
		/// returns void.
		/// </summary>
		static Delegate GetDiscardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_Handler ()
		{
			if (cb_discardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_ == null)
				cb_discardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DiscardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_);
			return cb_discardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_;
		}

		/// <summary>
		/// Returns nothing to Java. Its whole effect is the call to DiscardAndClose on the resolved
		/// target with the wrapped client and snapshot.
		/// </summary>
		static void n_DiscardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_snapshot)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshot snapshot = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshot> (native_snapshot, JniHandleOwnership.DoNotTransfer);
			// No result conversion follows, since there is no value to marshal back.
			__this.DiscardAndClose (apiClient, snapshot);
		}

		IntPtr id_discardAndClose_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_Snapshot_;

		static Delegate cb_getMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		/// <summary>
		/// The Func shape ends in int rather than IntPtr, because a primitive result crosses JNI as
		/// a plain value.
		/// </summary>
		static Delegate GetGetMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Only the client needs wrapping here. The int from GetMaxCoverImageSize is returned to
		/// Java unchanged, with no handle conversion.
		/// </summary>
		static int n_GetMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// The value comes straight from the managed implementation; this method applies no
			// range or default of its own.
			int __ret = __this.GetMaxCoverImageSize (apiClient);
			return __ret;
		}

		IntPtr id_getMaxCoverImageSize_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		/// <summary>
		/// Same pattern as the cover image size handler: client in, int out.
		/// </summary>
		static Delegate GetGetMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Returns GetMaxDataSize's int directly to Java, so any limit it reports comes from the
		/// managed implementation alone.
		/// </summary>
		static int n_GetMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetMaxDataSize (apiClient);
			return __ret;
		}

		IntPtr id_getMaxDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI;
		/// <summary>
		/// The descriptor ends in ZZI, meaning boolean, boolean, int after the client and the
		/// String.
		/// </summary>
		static Delegate GetGetSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZIHandler ()
		{
			if (cb_getSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI == null)
				cb_getSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool, int, IntPtr>) n_GetSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI);
			return cb_getSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI;
		}

		/// <summary>
		/// The two flags and maxSnapshots are passed to GetSelectSnapshotIntent exactly as Java
		/// sent them; this method neither checks nor clamps them.
		/// </summary>
		static IntPtr n_GetSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_title, bool allowAddButton, bool allowDelete, int maxSnapshots)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// Java strings are copied into managed strings with GetString rather than wrapped as
			// objects; DoNotTransfer keeps the caller's reference intact.
			string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			// The object that GetSelectSnapshotIntent returns goes back to Java as a local handle.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetSelectSnapshotIntent (apiClient, title, allowAddButton, allowDelete, maxSnapshots));
			return __ret;
		}

		IntPtr id_getSelectSnapshotIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZZI;

		static Delegate cb_getSnapshotFromBundle_Landroid_os_Bundle_;
		/// <summary>
		/// The only handler in this set with no client parameter: its single argument is a Bundle.
		/// </summary>
		static Delegate GetGetSnapshotFromBundle_Landroid_os_Bundle_Handler ()
		{
			if (cb_getSnapshotFromBundle_Landroid_os_Bundle_ == null)
				cb_getSnapshotFromBundle_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetSnapshotFromBundle_Landroid_os_Bundle_);
			return cb_getSnapshotFromBundle_Landroid_os_Bundle_;
		}

		/// <summary>
		/// Wraps the extras Bundle, asks the managed target for the snapshot it holds, and returns
		/// that snapshot to Java as a local handle.
		/// </summary>
		static IntPtr n_GetSnapshotFromBundle_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extras)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle extras = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_extras, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetSnapshotFromBundle (extras));
			return __ret;
		}

		IntPtr id_getSnapshotFromBundle_Landroid_os_Bundle_;

		static Delegate cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_Z;
		/// <summary>
		/// The trailing Z in the name is the boolean forceReload, which appears as bool in the Func
		/// shape.
		/// </summary>
		static Delegate GetLoad_Lcom_google_android_gms_common_api_GoogleApiClient_ZHandler ()
		{
			if (cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_Z == null)
				cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_Load_Lcom_google_android_gms_common_api_GoogleApiClient_Z);
			return cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_Z;
		}

		/// <summary>
		/// forceReload is passed to Load unchanged. Only the client needs wrapping before the call.
		/// </summary>
		static IntPtr n_Load_Lcom_google_android_gms_common_api_GoogleApiClient_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, bool forceReload)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// Load's result object is returned to Java as a new local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Load (apiClient, forceReload));
			return __ret;
		}

		IntPtr id_load_Lcom_google_android_gms_common_api_GoogleApiClient_Z;

		static Delegate cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;
		/// <summary>
		/// The first of four open overloads; each one is told apart by its descriptor suffix and
		/// keeps its own cached delegate.
		/// </summary>
		static Delegate GetOpen_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_Handler ()
		{
			if (cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ == null)
				cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_);
			return cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;
		}

		/// <summary>
		/// Opens by metadata: wraps the client and the ISnapshotMetadata, then calls the
		/// two-argument Open.
		/// </summary>
		static IntPtr n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_metadata)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshotMetadata metadata = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshotMetadata> (native_metadata, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Open (apiClient, metadata));
			return __ret;
		}

		IntPtr id_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_;

		static Delegate cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I;
		/// <summary>
		/// Same as the metadata overload plus a trailing I, which is the int conflictPolicy.
		/// </summary>
		static Delegate GetOpen_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_IHandler ()
		{
			if (cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I == null)
				cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, IntPtr>) n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I);
			return cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I;
		}

		/// <summary>
		/// conflictPolicy reaches the three-argument Open as the raw int from Java; this method
		/// does not interpret it.
		/// </summary>
		static IntPtr n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_metadata, int conflictPolicy)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshotMetadata metadata = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshotMetadata> (native_metadata, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Open (apiClient, metadata, conflictPolicy));
			return __ret;
		}

		IntPtr id_open_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_snapshot_SnapshotMetadata_I;

		static Delegate cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;
		/// <summary>
		/// This overload identifies the snapshot by a String name instead of metadata, and adds a
		/// boolean.
		/// </summary>
		static Delegate GetOpen_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZHandler ()
		{
			if (cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z == null)
				cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z);
			return cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;
		}

		/// <summary>
		/// The file name is copied with GetString, createIfNotFound is passed through, and the
		/// three-argument Open(client, string, bool) is called.
		/// </summary>
		static IntPtr n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_fileName, bool createIfNotFound)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string fileName = JNIEnv.GetString (native_fileName, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Open (apiClient, fileName, createIfNotFound));
			return __ret;
		}

		IntPtr id_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;

		static Delegate cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI;
		/// <summary>
		/// Combines the name-based form with a conflict policy: descriptor String, Z, I.
		/// </summary>
		static Delegate GetOpen_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZIHandler ()
		{
			if (cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI == null)
				cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, int, IntPtr>) n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI);
			return cb_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI;
		}

		/// <summary>
		/// Passes fileName, createIfNotFound and conflictPolicy in that order to the four-argument
		/// Open, and returns its result as a local handle.
		/// </summary>
		static IntPtr n_Open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_fileName, bool createIfNotFound, int conflictPolicy)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string fileName = JNIEnv.GetString (native_fileName, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Open (apiClient, fileName, createIfNotFound, conflictPolicy));
			return __ret;
		}

		IntPtr id_open_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZI;

		static Delegate cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_;
		/// <summary>
		/// The first resolveConflict form takes a conflict id string and a whole Snapshot.
		/// </summary>
		static Delegate GetResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_Handler ()
		{
			if (cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_ == null)
				cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_);
			return cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_;
		}

		/// <summary>
		/// Copies the conflict id as a string, wraps the chosen snapshot as ISnapshot, and calls
		/// the three-argument ResolveConflict.
		/// </summary>
		static IntPtr n_ResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_conflictId, IntPtr native_snapshot)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string conflictId = JNIEnv.GetString (native_conflictId, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshot snapshot = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshot> (native_snapshot, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ResolveConflict (apiClient, conflictId, snapshot));
			return __ret;
		}

		IntPtr id_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_Snapshot_;

		static Delegate cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_;
		/// <summary>
		/// The second resolveConflict form replaces the Snapshot with its parts: a snapshot id, a
		/// metadata change, and contents.
		/// </summary>
		static Delegate GetResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_Handler ()
		{
			if (cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_ == null)
				cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_);
			return cb_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_;
		}

		/// <summary>
		/// Both ids are copied as strings. The metadata change and contents are wrapped without
		/// taking ownership, and everything is passed to the five-argument ResolveConflict.
		/// </summary>
		static IntPtr n_ResolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_conflictId, IntPtr native_snapshotId, IntPtr native_metadataChange, IntPtr native_snapshotContents)
		{
			global::Android.Gms.Games.Snapshot.ISnapshots __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshots> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string conflictId = JNIEnv.GetString (native_conflictId, JniHandleOwnership.DoNotTransfer);
			string snapshotId = JNIEnv.GetString (native_snapshotId, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.SnapshotMetadataChange metadataChange = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.SnapshotMetadataChange> (native_metadataChange, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Snapshot.ISnapshotContents snapshotContents = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Snapshot.ISnapshotContents> (native_snapshotContents, JniHandleOwnership.DoNotTransfer);
			// The five arguments keep Java's order, so conflictId and snapshotId must not be
			// swapped at this call.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ResolveConflict (apiClient, conflictId, snapshotId, metadataChange, snapshotContents));
			return __ret;
		}

		IntPtr id_resolveConflict_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Lcom_google_android_gms_games_snapshot_SnapshotMetadataChange_Lcom_google_android_gms_games_snapshot_SnapshotContents_;

	}
}
