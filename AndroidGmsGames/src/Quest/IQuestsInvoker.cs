/*
 * Binds the Java quests interface to managed IQuests in two directions: an instance wraps a Java
 * object that implements it, and the static n_ methods let Java call into a managed
 * implementation. Construction checks the handle against the class reference loaded when the type
 * is initialised, then keeps a global reference to the object's own class until Dispose. Each Java
 * method has a delegate that is built on first request and shared across the process. When Java
 * calls, the matching n_ method resolves the managed peer and arguments, calls the interface
 * method and returns any result as a new local JNI reference.
 */
using System;
using System.Text;

using Android.Runtime;

namespace Android.Gms.Games.Quest {
	[Register ("com/google/android/gms/games/quest/Quests", DoNotGenerateAcw=true)]
	internal partial class IQuestsInvoker : global::Java.Lang.Object, IQuests {
		/// <summary>
		/// Looked up once when the type is initialised and shared by all instances; Validate tests
		/// each incoming handle against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/quest/Quests");

		IntPtr class_ref;

		/// <summary>
		/// Validate runs inside the base-constructor call, so a handle whose Java object is not a
		/// Quests instance throws InvalidCastException before the base stores it. GetObjectClass
		/// returns the object's runtime class, which may be a subclass of java_class_ref. That
		/// local reference would stop being valid when the current JNI frame ends, so it is
		/// promoted to a global reference kept in class_ref and the local one is freed at once.
		/// </summary>
		public IQuestsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Hides the base GetObject so callers get the peer typed as IQuests; transfer states who
		/// owns handle after the lookup.
		/// </summary>
		public static new IQuests GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IQuests> (handle, transfer);
		}

		/// <summary>
		/// The message puts the handle's actual Java class name next to the expected one, so a
		/// failed cast reports both types.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.quest.Quests"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing class_ref after the delete makes a repeated Dispose skip the release instead
			// of freeing the same global reference twice. The base Dispose runs last, after this
			// class's own reference is gone.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// ThresholdClass reads class_ref, so it yields IntPtr.Zero once Dispose has run;
		/// ThresholdType names this invoker type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IQuestsInvoker); }
		}

#pragma warning disable 0169
		/// <summary>
		/// Shared by every instance: the wrapped delegate for Java's accept callback stays null
		/// until its handler getter is first called.
		/// </summary>
		static Delegate cb_accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		IntPtr id_accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		/// <summary>
		/// Builds the delegate on first use and returns the same one afterwards. The Func type must
		/// match the native argument list. Its five type parameters are JNIEnv, this, apiClient and
		/// questId, and the last one is the IntPtr returned to Java.
		/// </summary>
		static Delegate GetAccept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Java's this, the client and the string are all read with DoNotTransfer, so their
		/// references stay owned by the Java caller and are not deleted here. questId is read into
		/// a managed string.
		/// </summary>
		static IntPtr n_Accept_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questId)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string questId = JNIEnv.GetString (native_questId, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed result into a local reference, which Java
			// receives as the return value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Accept (apiClient, questId));
			return __ret;
		}

		static Delegate cb_claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;
		IntPtr id_claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;

		static Delegate GetClaim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_);
			return cb_claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same pattern as accept with one more string. questId and milestoneId are read in
		/// declared order and passed to Claim in that order; both are strings, so swapping them
		/// would still compile.
		/// </summary>
		static IntPtr n_Claim_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questId, IntPtr native_milestoneId)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string questId = JNIEnv.GetString (native_questId, JniHandleOwnership.DoNotTransfer);
			string milestoneId = JNIEnv.GetString (native_milestoneId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Claim (apiClient, questId, milestoneId));
			return __ret;
		}

		static Delegate cb_getQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		IntPtr id_getQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		static Delegate GetGetQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_getQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_getQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_getQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// The client and quest id are borrowed from Java without taking ownership, and the result
		/// of GetQuestIntent goes back as a local reference.
		/// </summary>
		static IntPtr n_GetQuestIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questId)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string questId = JNIEnv.GetString (native_questId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetQuestIntent (apiClient, questId));
			return __ret;
		}

		static Delegate cb_getQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;
		IntPtr id_getQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;

		static Delegate GetGetQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIHandler ()
		{
			if (cb_getQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI == null)
				cb_getQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI);
			return cb_getQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI;
		}

		/// <summary>
		/// Unlike the string-only methods, this one takes an array, so it needs a write-back step
		/// after the call.
		/// </summary>
		static IntPtr n_GetQuestsIntent_Lcom_google_android_gms_common_api_GoogleApiClient_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questSelectors)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// GetArray reads the Java int array into a managed int[] before the call. The null
			// check below covers the case where there is no managed array.
			int[] questSelectors = (int[]) JNIEnv.GetArray (native_questSelectors, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetQuestsIntent (apiClient, questSelectors));
			// Writes the managed array back into the Java array after the call, so element changes
			// made by the implementation reach the Java caller. For example, if Java passed {1, 2}
			// and the implementation set element 0 to 5, Java then reads {5, 2}.
			if (questSelectors != null)
				JNIEnv.CopyArray (questSelectors, native_questSelectors);
			return __ret;
		}

		static Delegate cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ;
		IntPtr id_load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ;

		static Delegate GetLoad_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZHandler ()
		{
			if (cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ == null)
				cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, bool, IntPtr>) n_Load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ);
			return cb_load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ;
		}

		static IntPtr n_Load_Lcom_google_android_gms_common_api_GoogleApiClient_arrayIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questSelectors, int sortOrder, bool forceReload)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			int[] questSelectors = (int[]) JNIEnv.GetArray (native_questSelectors, JniHandleOwnership.DoNotTransfer, typeof (int));
			// sortOrder and forceReload pass straight through. The selector array gets the same
			// write-back after Load returns as in GetQuestsIntent.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Load (apiClient, questSelectors, sortOrder, forceReload));
			if (questSelectors != null)
				JNIEnv.CopyArray (questSelectors, native_questSelectors);
			return __ret;
		}

		static Delegate cb_loadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_;
		IntPtr id_loadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_;

		static Delegate GetLoadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_Handler ()
		{
			// Here the bool comes before the array, matching the parameter order of LoadByIds. The
			// delegate's type arguments must follow that same order, or the arguments would be
			// read into the wrong slots.
			if (cb_loadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_ == null)
				cb_loadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, IntPtr, IntPtr>) n_LoadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_);
			return cb_loadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_;
		}

		static IntPtr n_LoadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, bool forceReload, IntPtr native_questIds)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// The Java string array is read as a managed string[]. After the call, CopyArray
			// writes its elements back, so any element the implementation replaced is visible to
			// the Java caller.
			string[] questIds = (string[]) JNIEnv.GetArray (native_questIds, JniHandleOwnership.DoNotTransfer, typeof (string));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.LoadByIds (apiClient, forceReload, questIds));
			if (questIds != null)
				JNIEnv.CopyArray (questIds, native_questIds);
			return __ret;
		}

		static Delegate cb_registerQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_;
		IntPtr id_registerQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_;

		static Delegate GetRegisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_Handler ()
		{
			if (cb_registerQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_ == null)
				cb_registerQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_);
			return cb_registerQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_;
		}

		/// <summary>
		/// Nothing is returned, so the delegate is an Action and no handle goes back to Java.
		/// </summary>
		static void n_RegisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_quest_QuestUpdateListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_listener)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			// GetObject returns the existing managed peer for the listener, or a wrapper such as
			// IQuestUpdateListenerInvoker for a listener implemented only in Java.
			global::Android.Gms.Games.Quest.IQuestUpdateListener listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuestUpdateListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.RegisterQuestUpdateListener (apiClient, listener);
		}

		static Delegate cb_showStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		IntPtr id_showStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;

		static Delegate GetShowStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler ()
		{
			if (cb_showStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ == null)
				cb_showStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ShowStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_);
			return cb_showStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards the quest id to ShowStateChangedPopup; nothing is returned to Java.
		/// </summary>
		static void n_ShowStateChangedPopup_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient, IntPtr native_questId)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			string questId = JNIEnv.GetString (native_questId, JniHandleOwnership.DoNotTransfer);
			__this.ShowStateChangedPopup (apiClient, questId);
		}

		static Delegate cb_unregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;
		IntPtr id_unregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;

		static Delegate GetUnregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_Handler ()
		{
			if (cb_unregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ == null)
				cb_unregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_);
			return cb_unregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_;
		}

		/// <summary>
		/// Takes the client alone, so its Action has three IntPtr parameters: JNIEnv, this and
		/// apiClient.
		/// </summary>
		static void n_UnregisterQuestUpdateListener_Lcom_google_android_gms_common_api_GoogleApiClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiClient)
		{
			global::Android.Gms.Games.Quest.IQuests __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuests> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Common.Apis.GoogleApiClient apiClient = global::Java.Lang.Object.GetObject<global::Android.Gms.Common.Apis.GoogleApiClient> (native_apiClient, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterQuestUpdateListener (apiClient);
		}
#pragma warning restore 0169
	}
}
