/*
 * Wraps a Java object that implements the TurnBasedMultiplayer interface, and provides static
 * callbacks through which Java calls reach a managed ITurnBasedMultiplayer. On construction the
 * invoker checks the incoming handle against the interface's JNI class. It also keeps a global
 * reference to the object's runtime class until it is disposed. Each Java method signature has
 * three parts: a static delegate cache, a Get…Handler method that fills that cache on first use,
 * and a static n_ callback that receives a JNIEnv pointer, the Java receiver and raw JNI
 * arguments. Each callback resolves the managed peer and converts handles to managed objects,
 * strings, arrays or lists. It then calls the matching interface member, writes array arguments
 * back into their Java arrays, and returns an object result as a local JNI handle, while ints and
 * booleans pass through unchanged.
 */
using System;

using Android.Runtime;

namespace Android.Gms.Games.MultiPlayer.TurnBased {
	[Register ("com/google/android/gms/games/multiplayer/turnbased/TurnBasedMultiplayer", DoNotGenerateAcw=true)]
	internal partial class ITurnBasedMultiplayerInvoker : global::Java.Lang.Object, ITurnBasedMultiplayer {
		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object. The constructor
		/// creates it, Dispose deletes it, and it is IntPtr.Zero once released. It is a global
		/// rather than a local reference because under JNI a local reference stops being valid when
		/// the native frame that created it returns, while this one must outlive the constructor.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Gets the managed ITurnBasedMultiplayer for a raw handle through
		/// Java.Lang.Object.GetObject. The transfer argument says whether the caller's reference is
		/// handed over to the wrapper (TransferLocalRef, TransferGlobalRef) or stays with the
		/// caller (DoNotTransfer).
		/// </summary>
		public static Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument expression of the base constructor call, so a handle whose object
		/// is not an instance of the Java interface is rejected before the base class takes it. The
		/// exception message puts the object's actual Java class name next to the expected
		/// interface name, which shows which wrong type arrived. On success the same handle is
		/// returned unchanged and passed on to the base.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.multiplayer.turnbased.TurnBasedMultiplayer"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference and then lets the base dispose the object handle.
		/// Because class_ref is set to zero after the delete, a second Dispose skips
		/// DeleteGlobalRef, so the same global reference is never deleted twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate and the base constructor run before this body, so Handle is already set when
		/// the body asks for the object's class.
		/// </summary>
		public ITurnBasedMultiplayerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns the object's concrete runtime class as a local reference.
			// That class can be an implementing class rather than the interface found in
			// java_class_ref.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoted to a global reference so it stays valid for as long as the invoker lives,
			// across later JNI calls.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is not needed once the global one exists. Deleting it frees its
			// slot in the current frame's local reference table instead of holding it until the
			// frame ends.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the runtime class captured in the constructor as this
		/// instance's class handle. After Dispose this is IntPtr.Zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		/// <summary>
		/// Reports the invoker type itself as the managed type paired with ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ITurnBasedMultiplayerInvoker); }
		}

		/// <summary>
		/// Class reference for the Java interface. It is looked up once, by its slash-separated JNI
		/// name, when the static fields are initialized, and Validate checks every incoming handle
		/// against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/multiplayer/turnbased/TurnBasedMultiplayer");
#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the Java acceptInvitation callback. The name suffix follows JNI
		/// signature codes: each L…_ group is one object parameter, here a GoogleApiClient and then
		/// a String. The field is static, so all invokers share one delegate, and it stays null
		/// until its Get…Handler first runs.
		/// </summary>
		static Delegate cb_acceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Builds the delegate on the first call and returns the same instance after that. The Func
		/// type arguments are, in order, the JNIEnv pointer, the Java receiver, the client handle,
		/// the invitation id handle and, last, the returned object handle.
		/// </summary>
		static Delegate GetAcceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_acceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_acceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_AcceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_acceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Native-side entry for acceptInvitation. Every lookup uses DoNotTransfer because the
		/// references passed in belong to the calling Java frame, so this method must not take
		/// ownership of them or release them.
		/// </summary>
		static IntPtr n_AcceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_invitationId)
		{
			// Resolves the Java receiver to its managed ITurnBasedMultiplayer peer, and the
			// interface call below dispatches on that peer.
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a new managed string, so p1 stays usable
			// whatever later happens to the Java reference.
			string p1 = JNIEnv.GetString (native_invitationId, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed result into a local JNI reference, which is the
			// form a native method returns to its Java caller.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AcceptInvitation (p0, p1));
			return __ret;
		}

		/// <summary>
		/// Instance field, unlike the static cb_ cache above, so each invoker has its own copy, and
		/// it starts as IntPtr.Zero.
		/// </summary>
		IntPtr id_acceptInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for the cancelMatch callback. It has the same GoogleApiClient-plus-String shape as
		/// acceptInvitation, but the string is a match id.
		/// </summary>
		static Delegate cb_cancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Same lazy create-once logic as the acceptInvitation handler, with an identical Func
		/// shape: four IntPtr inputs and an IntPtr result.
		/// </summary>
		static Delegate GetCancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_cancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_cancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_cancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the client and the match id, forwards them to CancelMatch, and returns the
		/// managed result to Java as a local handle.
		/// </summary>
		static IntPtr n_CancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CancelMatch (p0, p1));
			return __ret;
		}

		IntPtr id_cancelMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for createMatch, whose second parameter is a TurnBasedMatchConfig object rather
		/// than a string.
		/// </summary>
		static Delegate cb_createMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_;

		/// <summary>
		/// The config is an object handle, so the delegate has the same IntPtr-only shape as the
		/// string overloads: env, receiver, client, config and the returned handle.
		/// </summary>
		static Delegate GetCreateMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_Handler ()
		{
			if (cb_createMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_ == null)
				cb_createMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_);
			return cb_createMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_;
		}

		/// <summary>
		/// Native-side entry for createMatch. Both object arguments are resolved to managed
		/// wrappers, with no string copy.
		/// </summary>
		static IntPtr n_CreateMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_config)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// The config handle becomes its managed TurnBasedMatchConfig wrapper through
			// GetObject; its fields are not copied one by one.
			Android.Gms.Games.MultiPlayer.TurnBased.TurnBasedMatchConfig p1 = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.TurnBasedMatchConfig> (native_config, JniHandleOwnership.DoNotTransfer);
			// The managed CreateMatch result goes back to Java as a local reference, like the
			// other object-returning callbacks.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateMatch (p0, p1));
			return __ret;
		}

		IntPtr id_createMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_TurnBasedMatchConfig_;

		/// <summary>
		/// Cache for declineInvitation, the first void-returning Java method in this class.
		/// </summary>
		static Delegate cb_declineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Because the Java method returns void, the delegate is an Action with four IntPtr inputs
		/// and no return type argument.
		/// </summary>
		static Delegate GetDeclineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_declineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_declineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeclineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_declineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Nothing is returned to Java. The managed DeclineInvitation call is the whole effect of
		/// this callback.
		/// </summary>
		static void n_DeclineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_invitationId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_invitationId, JniHandleOwnership.DoNotTransfer);
			__this.DeclineInvitation (p0, p1);
		}

		IntPtr id_declineInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for dismissInvitation, which is void-returning and has the same parameters as
		/// declineInvitation.
		/// </summary>
		static Delegate cb_dismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Action-shaped delegate like declineInvitation's: env, receiver, client handle and
		/// invitation id handle.
		/// </summary>
		static Delegate GetDismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_dismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_dismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_dismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Same conversions as the declineInvitation callback; only the interface member it calls
		/// differs.
		/// </summary>
		static void n_DismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_invitationId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_invitationId, JniHandleOwnership.DoNotTransfer);
			__this.DismissInvitation (p0, p1);
		}

		IntPtr id_dismissInvitation_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for dismissMatch, a void method that takes a match id instead of an invitation id.
		/// </summary>
		static Delegate cb_dismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Creates and caches an Action delegate with four IntPtr inputs on first use.
		/// </summary>
		static Delegate GetDismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_dismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_dismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_dismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the client and match id, then calls DismissMatch, with no return value to
		/// marshal.
		/// </summary>
		static void n_DismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			__this.DismissMatch (p0, p1);
		}

		IntPtr id_dismissMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for the shortest finishMatch overload, which takes only a client and a match id.
		/// </summary>
		static Delegate cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Func with four IntPtr inputs and an IntPtr result. The other two finishMatch overloads
		/// below add match data and results, which is why their delegates are wider.
		/// </summary>
		static Delegate GetFinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// With no array arguments here, the callback needs no copy-back step, unlike the wider
		/// finishMatch overloads.
		/// </summary>
		static IntPtr n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FinishMatch (p0, p1));
			return __ret;
		}

		IntPtr id_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// In the suffix, arrayB marks a byte[] parameter and arrayL…ParticipantResult_ a
		/// ParticipantResult[] parameter, which is how this finishMatch overload is told apart from
		/// the other two.
		/// </summary>
		static Delegate cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;

		static Delegate GetFinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_Handler ()
		{
			// Seven type arguments: env, receiver, client, match id, match data, results, and the
			// returned handle last.
			if (cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ == null)
				cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_);
			return cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;
		}

		/// <summary>
		/// JNI arrays reach managed code as copies, not shared memory. This callback therefore
		/// copies each array in before the managed call and writes it back after.
		/// </summary>
		static IntPtr n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_matchData, IntPtr native_results)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			// GetArray builds a managed byte[] that holds a copy of the Java array's elements.
			byte[] p2 = (byte[]) JNIEnv.GetArray (native_matchData, JniHandleOwnership.DoNotTransfer, typeof(byte));
			// The results array becomes a managed ParticipantResult[] by the same copy-in step.
			Android.Gms.Games.MultiPlayer.ParticipantResult[] p3 = (Android.Gms.Games.MultiPlayer.ParticipantResult[]) JNIEnv.GetArray (native_results, JniHandleOwnership.DoNotTransfer, typeof (Android.Gms.Games.MultiPlayer.ParticipantResult));
			// The result is stored before the copy-back. The arrays are then written back only
			// after the managed FinishMatch has finished reading or changing them.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FinishMatch (p0, p1, p2, p3));
			// Writes any changes the managed code made to p2 back into the caller's Java array.
			// For example, if FinishMatch set p2[0] to a new value, element 0 of the Java array
			// holds that value when control returns to Java. The null check skips the copy when p2
			// is null.
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_matchData);
			// Same copy-back for the results, storing the managed elements into the Java array's
			// slots, again only when p3 is not null.
			if (p3 != null)
				JNIEnv.CopyArray (p3, native_results);
			return __ret;
		}

		IntPtr id_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBarrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;

		/// <summary>
		/// Cache for the finishMatch overload that takes a java.util.List of results instead of an
		/// array.
		/// </summary>
		static Delegate cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_;

		/// <summary>
		/// Same seven-type-argument Func shape as the array overload, because a List arrives as an
		/// object handle too.
		/// </summary>
		static Delegate GetFinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_Handler ()
		{
			if (cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_ == null)
				cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_);
			return cb_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_;
		}

		/// <summary>
		/// Native-side entry for the List-based finishMatch. Only the match data goes through the
		/// array copy-in and copy-back path.
		/// </summary>
		static IntPtr n_FinishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_matchData, IntPtr native_results)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			byte[] p2 = (byte[]) JNIEnv.GetArray (native_matchData, JniHandleOwnership.DoNotTransfer, typeof(byte));
			// JavaList.FromJniHandle wraps the Java list handle instead of copying its elements,
			// so the managed list refers to the Java list and no results copy-back follows.
			global::System.Collections.Generic.IList<Android.Gms.Games.MultiPlayer.ParticipantResult> p3 = global::Android.Runtime.JavaList<Android.Gms.Games.MultiPlayer.ParticipantResult>.FromJniHandle (native_results, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FinishMatch (p0, p1, p2, p3));
			// Only the match data needs writing back here, and only when p2 is not null.
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_matchData);
			return __ret;
		}

		IntPtr id_finishMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_util_List_;

		/// <summary>
		/// Cache for getInboxIntent, which takes only the client.
		/// </summary>
		static Delegate cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;

		/// <summary>
		/// Smallest Func in this class: env, receiver and client in, and the object handle out.
		/// </summary>
		static Delegate GetGetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Forwards the client to GetInboxIntent and returns the result to Java as a local handle.
		/// </summary>
		static IntPtr n_GetInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetInboxIntent (p0));
			return __ret;
		}

		IntPtr id_getInboxIntent_Lcom_google_android_gms_common_api_GoogleApiClient_;

		/// <summary>
		/// Cache for getMaxMatchDataSize, the only callback here whose Java return type is a
		/// primitive.
		/// </summary>
		static Delegate cb_getMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;

		/// <summary>
		/// The Func ends in int rather than IntPtr because the Java method returns a primitive int.
		/// </summary>
		static Delegate GetGetMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_getMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_getMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_getMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// The int result needs no handle conversion and goes straight back to Java as the
		/// callback's return value.
		/// </summary>
		static int n_GetMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetMaxMatchDataSize (p0);
			return __ret;
		}

		IntPtr id_getMaxMatchDataSize_Lcom_google_android_gms_common_api_GoogleApiClient_;

		/// <summary>
		/// The II suffix uses JNI type codes for two int parameters after the client.
		/// </summary>
		static Delegate cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II;

		/// <summary>
		/// Builds the delegate with int slots for the two player counts, since JNI passes
		/// primitives by value without a handle.
		/// </summary>
		static Delegate GetGetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIHandler ()
		{
			if (cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II == null)
				cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_GetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II);
			return cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II;
		}

		/// <summary>
		/// The two ints are forwarded unchanged. For example, minPlayers 1 and maxPlayers 3 reach
		/// GetSelectOpponentsIntent as 1 and 3.
		/// </summary>
		static IntPtr n_GetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, int minPlayers, int maxPlayers)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetSelectOpponentsIntent (p0, minPlayers, maxPlayers));
			return __ret;
		}

		IntPtr id_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_II;

		/// <summary>
		/// The IIZ suffix adds a JNI boolean (Z) after the two ints, which makes this the overload
		/// with allowAutomatch.
		/// </summary>
		static Delegate cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ;

		/// <summary>
		/// Seven type arguments: env, receiver, client, two ints, a bool, and the returned handle
		/// last.
		/// </summary>
		static Delegate GetGetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZHandler ()
		{
			if (cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ == null)
				cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, bool, IntPtr>) n_GetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ);
			return cb_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ;
		}

		/// <summary>
		/// allowAutomatch arrives as a managed bool and, like the ints, goes to
		/// GetSelectOpponentsIntent without conversion.
		/// </summary>
		static IntPtr n_GetSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, int minPlayers, int maxPlayers, bool allowAutomatch)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetSelectOpponentsIntent (p0, minPlayers, maxPlayers, allowAutomatch));
			return __ret;
		}

		IntPtr id_getSelectOpponentsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_IIZ;

		/// <summary>
		/// Cache for leaveMatch, which has the same client-plus-match-id shape as cancelMatch.
		/// </summary>
		static Delegate cb_leaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Lazily builds a delegate with four IntPtr inputs and an IntPtr result.
		/// </summary>
		static Delegate GetLeaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_leaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_leaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LeaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_leaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the client and match id, calls LeaveMatch, and returns its result as a local
		/// handle.
		/// </summary>
		static IntPtr n_LeaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LeaveMatch (p0, p1));
			return __ret;
		}

		IntPtr id_leaveMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Cache for leaveMatchDuringTurn, which takes two String parameters after the client.
		/// </summary>
		static Delegate cb_leaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;

		/// <summary>
		/// Func with five IntPtr inputs (env, receiver, client and two strings) and an IntPtr
		/// result.
		/// </summary>
		static Delegate GetLeaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_leaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_leaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LeaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_);
			return cb_leaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both strings are copied with GetString in parameter order: p1 is the match id and p2 the
		/// pending participant id, and LeaveMatchDuringTurn receives them in that order.
		/// </summary>
		static IntPtr n_LeaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_pendingParticipantId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_pendingParticipantId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LeaveMatchDuringTurn (p0, p1, p2));
			return __ret;
		}

		IntPtr id_leaveMatchDuringTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;

		/// <summary>
		/// Cache for loadMatch, keyed by a match id.
		/// </summary>
		static Delegate cb_loadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Same create-once logic and Func shape as the leaveMatch handler.
		/// </summary>
		static Delegate GetLoadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_loadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_loadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LoadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_loadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the client and match id, calls LoadMatch, and returns its result as a local
		/// handle.
		/// </summary>
		static IntPtr n_LoadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LoadMatch (p0, p1));
			return __ret;
		}

		IntPtr id_loadMatch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// The IarrayI suffix means an int followed by an int[] after the client.
		/// </summary>
		static Delegate cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI;

		/// <summary>
		/// The sort order travels as a primitive int while the status array arrives as a handle,
		/// which is why the Func has int followed by IntPtr.
		/// </summary>
		static Delegate GetLoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayIHandler ()
		{
			if (cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI == null)
				cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr>) n_LoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI);
			return cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI;
		}

		/// <summary>
		/// invitationSortOrder needs no conversion; only the status array goes through the copy-in
		/// and copy-back path.
		/// </summary>
		static IntPtr n_LoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, int invitationSortOrder, IntPtr native_matchTurnStatuses)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java int[] into a new managed int[] before the call.
			int[] p1 = (int[]) JNIEnv.GetArray (native_matchTurnStatuses, JniHandleOwnership.DoNotTransfer, typeof(int));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LoadMatchesByStatus (p0, invitationSortOrder, p1));
			// Writes the managed statuses back into the Java int[] after LoadMatchesByStatus
			// returns, so changes the managed code made reach the caller; the write is skipped
			// when p1 is null.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_matchTurnStatuses);
			return __ret;
		}

		IntPtr id_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_IarrayI;

		/// <summary>
		/// Cache for the loadMatchesByStatus overload without a sort order: the client and an int[]
		/// only.
		/// </summary>
		static Delegate cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;

		/// <summary>
		/// Four IntPtr inputs, since the int[] is also a handle, plus the returned handle.
		/// </summary>
		static Delegate GetLoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIHandler ()
		{
			if (cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI == null)
				cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI);
			return cb_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;
		}

		/// <summary>
		/// Same copy-in, call and copy-back order as the sort-order overload, with the sort order
		/// left out.
		/// </summary>
		static IntPtr n_LoadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchTurnStatuses)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			int[] p1 = (int[]) JNIEnv.GetArray (native_matchTurnStatuses, JniHandleOwnership.DoNotTransfer, typeof(int));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LoadMatchesByStatus (p0, p1));
			// Copy-back happens after the managed call, for the same reason as above.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_matchTurnStatuses);
			return __ret;
		}

		IntPtr id_loadMatchesByStatus_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;

		/// <summary>
		/// Cache for registerMatchUpdateListener, a void method that takes the client and a
		/// listener object.
		/// </summary>
		static Delegate cb_registerMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_;

		/// <summary>
		/// Action delegate with env, receiver, client handle and listener handle.
		/// </summary>
		static Delegate GetRegisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_Handler ()
		{
			if (cb_registerMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_ == null)
				cb_registerMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_);
			return cb_registerMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_;
		}

		/// <summary>
		/// Native-side entry for listener registration; nothing is returned to Java.
		/// </summary>
		static void n_RegisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_listener)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// The listener handle resolves to its managed IOnTurnBasedMatchUpdateReceivedListener
			// peer, and that peer is what the interface method receives.
			Android.Gms.Games.MultiPlayer.TurnBased.IOnTurnBasedMatchUpdateReceivedListener p1 = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.IOnTurnBasedMatchUpdateReceivedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.RegisterMatchUpdateListener (p0, p1);
		}

		IntPtr id_registerMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_multiplayer_turnbased_OnTurnBasedMatchUpdateReceivedListener_;

		/// <summary>
		/// Cache for rematch, which has the client-plus-match-id shape.
		/// </summary>
		static Delegate cb_rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Lazily builds the delegate with four IntPtr inputs and an IntPtr result.
		/// </summary>
		static Delegate GetRematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the client and match id, calls Rematch, and returns its result as a local
		/// handle.
		/// </summary>
		static IntPtr n_Rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Rematch (p0, p1));
			return __ret;
		}

		IntPtr id_rematch_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// In the suffix, arrayB then Ljava_lang_String_ means the match data as byte[], followed
		/// by the pending participant id.
		/// </summary>
		static Delegate cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_;

		/// <summary>
		/// Func with six IntPtr inputs and an IntPtr result: env, receiver, client, match id, match
		/// data and pending participant id.
		/// </summary>
		static Delegate GetTakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Handler ()
		{
			if (cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_ == null)
				cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_);
			return cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_;
		}

		/// <summary>
		/// Arguments are converted in their declared order: client, match id, match data and
		/// pending participant id, so p2 is the byte array and p3 the second string.
		/// </summary>
		static IntPtr n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_matchData, IntPtr native_pendingParticipantId)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			byte[] p2 = (byte[]) JNIEnv.GetArray (native_matchData, JniHandleOwnership.DoNotTransfer, typeof(byte));
			string p3 = JNIEnv.GetString (native_pendingParticipantId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.TakeTurn (p0, p1, p2, p3));
			// Writes the match data back after TakeTurn, as in the array-based finishMatch.
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_matchData);
			return __ret;
		}

		IntPtr id_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_;

		/// <summary>
		/// Cache for the takeTurn overload that adds a ParticipantResult[] after the pending
		/// participant id.
		/// </summary>
		static Delegate cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;

		static Delegate GetTakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_Handler ()
		{
			// Eight type arguments: env, receiver, the five method arguments, and the returned
			// handle.
			if (cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ == null)
				cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_);
			return cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;
		}

		/// <summary>
		/// Two arrays are copied in here, the match data and the results, and both are copied back
		/// after the call.
		/// </summary>
		static IntPtr n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_matchData, IntPtr native_pendingParticipantId, IntPtr native_results)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			byte[] p2 = (byte[]) JNIEnv.GetArray (native_matchData, JniHandleOwnership.DoNotTransfer, typeof(byte));
			string p3 = JNIEnv.GetString (native_pendingParticipantId, JniHandleOwnership.DoNotTransfer);
			// The results array becomes a managed ParticipantResult[] by the same copy-in used for
			// the byte data.
			Android.Gms.Games.MultiPlayer.ParticipantResult[] p4 = (Android.Gms.Games.MultiPlayer.ParticipantResult[]) JNIEnv.GetArray (native_results, JniHandleOwnership.DoNotTransfer, typeof (Android.Gms.Games.MultiPlayer.ParticipantResult));
			// The result is stored first so that both copy-backs run after the managed TakeTurn
			// has returned.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.TakeTurn (p0, p1, p2, p3, p4));
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_matchData);
			// Copies the managed result elements back into the Java array when p4 is not null.
			if (p4 != null)
				JNIEnv.CopyArray (p4, native_results);
			return __ret;
		}

		IntPtr id_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_arrayLcom_google_android_gms_games_multiplayer_ParticipantResult_;

		/// <summary>
		/// Cache for the takeTurn overload whose results are a java.util.List.
		/// </summary>
		static Delegate cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_;

		/// <summary>
		/// Same eight-type-argument shape as the array overload, because a List arrives as an
		/// object handle.
		/// </summary>
		static Delegate GetTakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_Handler ()
		{
			if (cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_ == null)
				cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_);
			return cb_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_;
		}

		/// <summary>
		/// Native-side entry for the List-based takeTurn. The match data is copied in and back,
		/// while the results list is wrapped.
		/// </summary>
		static IntPtr n_TakeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_matchId, IntPtr native_matchData, IntPtr native_pendingParticipantId, IntPtr native_results)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_matchId, JniHandleOwnership.DoNotTransfer);
			byte[] p2 = (byte[]) JNIEnv.GetArray (native_matchData, JniHandleOwnership.DoNotTransfer, typeof(byte));
			string p3 = JNIEnv.GetString (native_pendingParticipantId, JniHandleOwnership.DoNotTransfer);
			// The results come as a JavaList wrapper over the Java list, so the code below copies
			// back only p2.
			global::System.Collections.Generic.IList<Android.Gms.Games.MultiPlayer.ParticipantResult> p4 = global::Android.Runtime.JavaList<Android.Gms.Games.MultiPlayer.ParticipantResult>.FromJniHandle (native_results, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.TakeTurn (p0, p1, p2, p3, p4));
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_matchData);
			return __ret;
		}

		IntPtr id_takeTurn_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_arrayBLjava_lang_String_Ljava_util_List_;

		/// <summary>
		/// Cache for unregisterMatchUpdateListener, which is void and takes only the client.
		/// </summary>
		static Delegate cb_unregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;

		/// <summary>
		/// Smallest Action here: env, receiver and client.
		/// </summary>
		static Delegate GetUnregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_unregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_unregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_unregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Forwards only the client to UnregisterMatchUpdateListener, and nothing is returned to
		/// Java.
		/// </summary>
		static void n_UnregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer __this = global::Java.Lang.Object.GetObject<Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Gms.Common.Apis.GoogleApiClient p0 = global::Java.Lang.Object.GetObject<Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterMatchUpdateListener (p0);
		}

		IntPtr id_unregisterMatchUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;

#pragma warning restore 0169
	}
}
