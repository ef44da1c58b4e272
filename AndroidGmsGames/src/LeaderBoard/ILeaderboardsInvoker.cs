/*
 * Adapts Java objects that implement the com.google.android.gms.games.leaderboard.Leaderboards
 * interface to the managed ILeaderboards interface. It also supplies static callback entry points
 * through which Java can reach a managed ILeaderboards implementation. An instance is built from a
 * raw JNI handle: the constructor checks the handle against a class reference looked up once per
 * type, then keeps its own global reference to the object's concrete class until Dispose releases
 * it. Each Java method has a static delegate cache, a getter that fills that cache on first use,
 * and a static n_ method. The n_ method unwraps the JNI arguments, calls the managed interface
 * method and turns any result back into a JNI handle.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Android.Gms.Games.LeaderBoard {
	[global::Android.Runtime.Register ("com/google/android/gms/games/leaderboard/Leaderboards", DoNotGenerateAcw=true)]
	internal partial class ILeaderboardsInvoker : Java.Lang.Object, global::Android.Gms.Games.LeaderBoard.ILeaderboards {
		/// <summary>
		/// Resolved once when the type is initialized and shared by every instance. Validate tests
		/// each incoming handle against this interface class, so any Java class implementing the
		/// interface passes, not just one concrete class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/leaderboard/Leaderboards");
		/// <summary>
		/// Global reference to the concrete Java class of this particular object, not to the
		/// interface. It is set in the constructor, returned by ThresholdClass and released in
		/// Dispose. IntPtr.Zero means it has already been released.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Validate runs as part of the base-constructor call, so a handle of the wrong Java type
		/// throws InvalidCastException before the base class ever receives it under the given
		/// transfer mode.
		/// </summary>
		public ILeaderboardsInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only within the current native
			// frame. It is promoted to a global reference that can outlive this call, and the
			// local one is deleted at once so it does not occupy a slot in the local reference
			// table.
			var lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}
		
		/// <summary>
		/// Hides the base GetObject and returns the managed ILeaderboards for a handle. transfer
		/// states whether the caller's reference is handed over (TransferLocalRef,
		/// TransferGlobalRef) or left with the caller (DoNotTransfer).
		/// </summary>
		public static new global::Android.Gms.Games.LeaderBoard.ILeaderboards GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (handle, transfer);
		}
		
		/// <summary>
		/// Static so it can run inside the constructor's base-call argument list. It returns the
		/// handle unchanged when the handle is an instance of the interface class. Otherwise it
		/// throws, with a message naming both the handle's actual Java class and the expected
		/// interface name.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.leaderboard.Leaderboards"));
			return handle;
		}

		/// <summary>
		/// Frees this instance's class reference before the base class disposes the object handle
		/// itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			// Zeroing the field after the check means a second Dispose finds IntPtr.Zero and skips
			// DeleteGlobalRef, instead of deleting the same global reference twice.
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the concrete Java class held in class_ref. After Dispose
		/// this is IntPtr.Zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Paired with ThresholdClass: it names this invoker as the managed type that goes with
		/// that Java class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ILeaderboardsInvoker); }
		}

		/// <summary>
		/// Holds the wrapped delegate for n_GetAllLeaderboardsIntent. It stays null until the
		/// getter below first runs, and every later call reuses it.
		/// </summary>
		static Delegate cb_getAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on the first call and returns that same instance afterwards, so the
		/// static method is wrapped once per process. The Func shape, three IntPtrs in and one out,
		/// is jnienv, the Java this, the GoogleApiClient, and the returned object handle.
		/// </summary>
		static Delegate GetGetAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Entry point when Java calls getAllLeaderboardsIntent on a managed implementation. It
		/// finds the managed object behind native__this and wraps the client handle, both with
		/// DoNotTransfer, so the wrappers take no ownership of references that belong to the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// The managed result is turned into a new local reference, which is what Java receives
			// as the return value of the call.
			return JNIEnv.ToLocalJniHandle (__this.GetAllLeaderboardsIntent (p0));
		}
#pragma warning restore 0169

		IntPtr id_getAllLeaderboardsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The extra IntPtr in this Func is the Java String leaderboard ID from the
		/// _Ljava_lang_String_ suffix, giving four IntPtr inputs and an IntPtr result.
		/// </summary>
		static Delegate GetGetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Unwraps the receiver and client the same way as the all-leaderboards callback. It then
		/// uses JNIEnv.GetString to turn the Java String handle into a managed string, again
		/// without taking over the caller's reference.
		/// </summary>
		static IntPtr n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetLeaderboardIntent (p0, p1));
		}
#pragma warning restore 0169

		IntPtr id_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Overload with one trailing int. The suffix _Ljava_lang_String_I adds the timeSpan
		/// parameter after the leaderboard ID.
		/// </summary>
		static Delegate cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// The Func gains an int between the four IntPtr inputs and the IntPtr result, matching the
		/// order of the JNI signature.
		/// </summary>
		static Delegate GetGetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IHandler ()
		{
			if (cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I == null)
				cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, IntPtr>) n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I);
			return cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I;
		}

		/// <summary>
		/// timeSpan arrives as a plain JNI int and is passed straight to the interface method.
		/// Primitives need no wrapping, unlike the object and String arguments.
		/// </summary>
		static IntPtr n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int timeSpan)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetLeaderboardIntent (p0, p1, timeSpan));
		}
#pragma warning restore 0169

		IntPtr id_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_I;

		/// <summary>
		/// Overload with two trailing ints, timeSpan then collection, matching the II at the end of
		/// the suffix.
		/// </summary>
		static Delegate cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;
#pragma warning disable 0169
		/// <summary>
		/// Func shape is four IntPtrs, two ints and the IntPtr result. This is the same shape as
		/// the loadCurrentPlayerLeaderboardScore callback, so only the name ties each delegate to
		/// its own n_ method.
		/// </summary>
		static Delegate GetGetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIHandler ()
		{
			if (cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II == null)
				cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II);
			return cb_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;
		}

		/// <summary>
		/// Both ints go through in signature order, timeSpan before collection. Swapping them here
		/// would pass each value to the wrong parameter with no error.
		/// </summary>
		static IntPtr n_GetLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int timeSpan, int collection)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetLeaderboardIntent (p0, p1, timeSpan, collection));
		}
#pragma warning restore 0169

		IntPtr id_getLeaderboardIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;

		/// <summary>
		/// Cache for loadCurrentPlayerLeaderboardScore, whose JNI signature is a client, a String
		/// ID and two ints.
		/// </summary>
		static Delegate cb_loadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;
#pragma warning disable 0169
		/// <summary>
		/// Filled lazily like the other getters. Until this getter first runs, the field is null.
		/// </summary>
		static Delegate GetLoadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIHandler ()
		{
			if (cb_loadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II == null)
				cb_loadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_LoadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II);
			return cb_loadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;
		}

		/// <summary>
		/// span and leaderboardCollection are forwarded unchanged. The object the interface method
		/// returns becomes a fresh local reference for the Java caller.
		/// </summary>
		static IntPtr n_LoadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int span, int leaderboardCollection)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadCurrentPlayerLeaderboardScore (p0, p1, span, leaderboardCollection));
		}
#pragma warning restore 0169

		IntPtr id_loadCurrentPlayerLeaderboardScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_II;

		/// <summary>
		/// Overload of loadLeaderboardMetadata with no leaderboard ID. The Z suffix marks a single
		/// Java boolean after the client.
		/// </summary>
		static Delegate cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z;
#pragma warning disable 0169
		/// <summary>
		/// The delegate shape is three IntPtrs and a bool in, IntPtr out. jnienv, this and the
		/// client are the only handles.
		/// </summary>
		static Delegate GetLoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_ZHandler ()
		{
			if (cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z == null)
				cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_LoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z);
			return cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z;
		}

		/// <summary>
		/// forceReload reaches the managed method as a C# bool. Only the receiver and client need
		/// unwrapping here.
		/// </summary>
		static IntPtr n_LoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, bool forceReload)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadLeaderboardMetadata (p0, forceReload));
		}
#pragma warning restore 0169

		IntPtr id_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Z;

		/// <summary>
		/// Same forceReload flag as the overload above, preceded by a String leaderboard ID.
		/// </summary>
		static Delegate cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;
#pragma warning disable 0169
		/// <summary>
		/// Func shape is four IntPtrs and a bool in, IntPtr out. The extra IntPtr is the String
		/// handle.
		/// </summary>
		static Delegate GetLoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZHandler ()
		{
			if (cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z == null)
				cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_LoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z);
			return cb_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;
		}

		/// <summary>
		/// The ID is converted with GetString before the call. The boolean passes through as it
		/// arrived.
		/// </summary>
		static IntPtr n_LoadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, bool forceReload)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadLeaderboardMetadata (p0, p1, forceReload));
		}
#pragma warning restore 0169

		IntPtr id_loadLeaderboardMetadata_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Z;

		/// <summary>
		/// Cache for loadMoreScores. Its second object argument is a LeaderboardScoreBuffer rather
		/// than a String, followed by two ints.
		/// </summary>
		static Delegate cb_loadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II;
#pragma warning disable 0169
		/// <summary>
		/// Shape is four IntPtrs, two ints and the IntPtr result. The fourth IntPtr here is the
		/// buffer handle, not a string.
		/// </summary>
		static Delegate GetLoadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_IIHandler ()
		{
			if (cb_loadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II == null)
				cb_loadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_LoadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II);
			return cb_loadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II;
		}

		/// <summary>
		/// The buffer handle is unwrapped with GetObject into a LeaderboardScoreBuffer, since it is
		/// a Java object rather than a String. Like the client, it uses DoNotTransfer, so the
		/// caller keeps its reference.
		/// </summary>
		static IntPtr n_LoadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_buffer, int maxResults, int pageDirection)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.LeaderBoard.LeaderboardScoreBuffer p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.LeaderboardScoreBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer);
			// maxResults and pageDirection are forwarded as given, and the returned object goes
			// back to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.LoadMoreScores (p0, p1, maxResults, pageDirection));
		}
#pragma warning restore 0169

		IntPtr id_loadMoreScores_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_leaderboard_LeaderboardScoreBuffer_II;

		/// <summary>
		/// Cache for the three-int loadPlayerCenteredScores. The suffix III stands for span,
		/// leaderboardCollection and maxResults, in that order.
		/// </summary>
		static Delegate cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;
#pragma warning disable 0169
		/// <summary>
		/// Func shape is four IntPtrs, three ints and the IntPtr result. The three-int
		/// loadTopScores callback uses the same shape.
		/// </summary>
		static Delegate GetLoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIHandler ()
		{
			if (cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III == null)
				cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, int, IntPtr>) n_LoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III);
			return cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;
		}

		/// <summary>
		/// The three ints are passed in signature order. The String ID is converted first, because
		/// the interface method takes it ahead of them.
		/// </summary>
		static IntPtr n_LoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int span, int leaderboardCollection, int maxResults)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadPlayerCenteredScores (p0, p1, span, leaderboardCollection, maxResults));
		}
#pragma warning restore 0169

		IntPtr id_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;

		/// <summary>
		/// Adds a trailing boolean to the three-int overload. Reading _Ljava_lang_String_IIIZ gives
		/// a String, three ints, then a boolean.
		/// </summary>
		static Delegate cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;
#pragma warning disable 0169
		/// <summary>
		/// Worked example: jnienv, this, client and ID give four IntPtrs, then III gives three ints
		/// and Z a bool, with the IntPtr result last. That makes nine type arguments to Func.
		/// </summary>
		static Delegate GetLoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZHandler ()
		{
			if (cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ == null)
				cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, int, bool, IntPtr>) n_LoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ);
			return cb_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;
		}

		/// <summary>
		/// Identical to the three-int callback except that forceReload is appended as the final
		/// argument of LoadPlayerCenteredScores.
		/// </summary>
		static IntPtr n_LoadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int span, int leaderboardCollection, int maxResults, bool forceReload)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadPlayerCenteredScores (p0, p1, span, leaderboardCollection, maxResults, forceReload));
		}
#pragma warning restore 0169

		IntPtr id_loadPlayerCenteredScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;

		/// <summary>
		/// Cache for the three-int loadTopScores. Its JNI signature matches the three-int
		/// player-centered overload exactly.
		/// </summary>
		static Delegate cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;
#pragma warning disable 0169
		/// <summary>
		/// The delegate shape is the same as the three-int player-centered getter. LoadTopScores
		/// differs only in which interface method its n_ method calls.
		/// </summary>
		static Delegate GetLoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIHandler ()
		{
			if (cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III == null)
				cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, int, IntPtr>) n_LoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III);
			return cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;
		}

		/// <summary>
		/// Converts the receiver, client and ID, then forwards span, leaderboardCollection and
		/// maxResults in order and wraps the returned object as a local reference.
		/// </summary>
		static IntPtr n_LoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int span, int leaderboardCollection, int maxResults)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadTopScores (p0, p1, span, leaderboardCollection, maxResults));
		}
#pragma warning restore 0169

		IntPtr id_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_III;

		/// <summary>
		/// The boolean variant of loadTopScores, with the same IIIZ layout as the player-centered
		/// one.
		/// </summary>
		static Delegate cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;
#pragma warning disable 0169
		/// <summary>
		/// Func with nine type arguments: four IntPtrs, three ints, a bool and the IntPtr result.
		/// </summary>
		static Delegate GetLoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZHandler ()
		{
			if (cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ == null)
				cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, int, bool, IntPtr>) n_LoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ);
			return cb_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;
		}

		/// <summary>
		/// forceReload is appended after maxResults when calling LoadTopScores, keeping the Java
		/// parameter order.
		/// </summary>
		static IntPtr n_LoadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, int span, int leaderboardCollection, int maxResults, bool forceReload)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadTopScores (p0, p1, span, leaderboardCollection, maxResults, forceReload));
		}
#pragma warning restore 0169

		IntPtr id_loadTopScores_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IIIZ;

		/// <summary>
		/// Cache for submitScore, whose J suffix marks a Java long score after the String ID.
		/// </summary>
		static Delegate cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;
#pragma warning disable 0169
		/// <summary>
		/// Uses Action instead of Func because this Java method returns nothing. The shape is four
		/// IntPtrs followed by a long.
		/// </summary>
		static Delegate GetSubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JHandler ()
		{
			if (cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J == null)
				cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, long>) n_SubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J);
			return cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;
		}

		/// <summary>
		/// Nothing is returned to Java, so there is no ToLocalJniHandle step. Calling the managed
		/// SubmitScore is the whole effect.
		/// </summary>
		static void n_SubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, long score)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			__this.SubmitScore (p0, p1, score);
		}
#pragma warning restore 0169

		IntPtr id_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;

		/// <summary>
		/// Overload of submitScore that takes a second String, the score tag, after the long score.
		/// </summary>
		static Delegate cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Action with four IntPtrs, a long and a final IntPtr. The last IntPtr is the tag's String
		/// handle.
		/// </summary>
		static Delegate GetSubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_Handler ()
		{
			if (cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ == null)
				cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, long, IntPtr>) n_SubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_);
			return cb_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;
		}

		/// <summary>
		/// Each of the two strings is converted separately with GetString. The tag is converted
		/// after the ID, matching its position after the score.
		/// </summary>
		static void n_SubmitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, long score, IntPtr native_scoreTag)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_scoreTag, JniHandleOwnership.DoNotTransfer);
			__this.SubmitScore (p0, p1, score, p2);
		}
#pragma warning restore 0169

		IntPtr id_submitScore_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;

		/// <summary>
		/// Cache for submitScoreImmediate. Unlike submitScore, this method returns an object to
		/// Java.
		/// </summary>
		static Delegate cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;
#pragma warning disable 0169
		/// <summary>
		/// Because there is a result, the delegate is a Func: four IntPtrs and a long in, IntPtr
		/// out.
		/// </summary>
		static Delegate GetSubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JHandler ()
		{
			if (cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J == null)
				cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, long, IntPtr>) n_SubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J);
			return cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;
		}

		/// <summary>
		/// Same argument handling as the plain submitScore callback. The returned object, however,
		/// is wrapped as a local reference for the Java caller.
		/// </summary>
		static IntPtr n_SubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, long score)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SubmitScoreImmediate (p0, p1, score));
		}
#pragma warning restore 0169

		IntPtr id_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_J;

		/// <summary>
		/// The tagged variant of submitScoreImmediate, returning an object like the untagged one.
		/// </summary>
		static Delegate cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Func shape is four IntPtrs, a long, the tag's IntPtr, and the IntPtr result.
		/// </summary>
		static Delegate GetSubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_Handler ()
		{
			if (cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ == null)
				cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, long, IntPtr, IntPtr>) n_SubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_);
			return cb_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;
		}

		/// <summary>
		/// Converts both strings, calls the managed method with the score between ID and tag, and
		/// hands the result back to Java as a local reference.
		/// </summary>
		static IntPtr n_SubmitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_leaderboardId, long score, IntPtr native_scoreTag)
		{
			global::Android.Gms.Games.LeaderBoard.ILeaderboards __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.LeaderBoard.ILeaderboards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_leaderboardId, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_scoreTag, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SubmitScoreImmediate (p0, p1, score, p2));
		}
#pragma warning restore 0169

		IntPtr id_submitScoreImmediate_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_JLjava_lang_String_;

	}
}
