/*
 * Wraps a Java object that implements the quest update listener interface so managed code can hold
 * it as IQuestUpdateListener, and routes Java's onQuestCompleted callback to a managed listener.
 * The constructor checks the handle, then holds a global reference to the object's class until
 * Dispose frees it. The callback delegate is built on first request and cached.
 */
using System;

using Android.Runtime;

namespace Android.Gms.Games.Quest {
	[Register ("com/google/android/gms/games/quest/QuestUpdateListener", DoNotGenerateAcw=true)]
	internal partial class IQuestUpdateListenerInvoker : global::Java.Lang.Object, IQuestUpdateListener {
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/android/gms/games/quest/QuestUpdateListener");

		IntPtr class_ref;

		/// <summary>
		/// Validate runs as the base-constructor argument, so a handle of the wrong Java type
		/// throws before the base stores it. The class reference from GetObjectClass lasts only for
		/// the current JNI frame, so it is promoted to a global reference and the local one is
		/// freed.
		/// </summary>
		public IQuestUpdateListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		public static new IQuestUpdateListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IQuestUpdateListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.gms.games.quest.QuestUpdateListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete keeps a second Dispose from freeing the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IQuestUpdateListenerInvoker); }
		}

#pragma warning disable 0169
		static Delegate cb_onQuestCompleted_Lcom_google_android_gms_games_quest_Quest_;
		IntPtr id_onQuestCompleted_Lcom_google_android_gms_games_quest_Quest_;

		static Delegate GetOnQuestCompleted_Lcom_google_android_gms_games_quest_Quest_Handler ()
		{
			if (cb_onQuestCompleted_Lcom_google_android_gms_games_quest_Quest_ == null)
				cb_onQuestCompleted_Lcom_google_android_gms_games_quest_Quest_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnQuestCompleted_Lcom_google_android_gms_games_quest_Quest_);
			return cb_onQuestCompleted_Lcom_google_android_gms_games_quest_Quest_;
		}

		/// <summary>
		/// Java calls this with raw handles. The listener and the quest are both resolved with
		/// DoNotTransfer, so the Java caller keeps ownership of those references.
		/// </summary>
		static void n_OnQuestCompleted_Lcom_google_android_gms_games_quest_Quest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_quest)
		{
			global::Android.Gms.Games.Quest.IQuestUpdateListener __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuestUpdateListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Games.Quest.IQuest quest = global::Java.Lang.Object.GetObject<global::Android.Gms.Games.Quest.IQuest> (native_quest, JniHandleOwnership.DoNotTransfer);
			__this.OnQuestCompleted (quest);
		}
#pragma warning restore 0169
	}
}
