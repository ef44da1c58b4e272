/*
 * Declares the managed Quests API and its quest update listener with default bodies that return
 * null or do nothing, so an implementer that overrides nothing loads, accepts and shows no quests.
 */
using System;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Runtime;

namespace Android.Gms.Games.Quest {

	// The Java Quests API. IQuestsInvoker holds no calls into Java, so a member answers as an absent Java
	// object would: null, and nothing done.
	[Register ("com/google/android/gms/games/quest/Quests", "", "Android.Gms.Games.Quest.IQuestsInvoker")]
	public interface IQuests : IJavaObject {
		PendingResult Accept (GoogleApiClient apiClient, string questId) => null;
		PendingResult Claim (GoogleApiClient apiClient, string questId, string milestoneId) => null;
		Intent GetQuestIntent (GoogleApiClient apiClient, string questId) => null;
		Intent GetQuestsIntent (GoogleApiClient apiClient, int[] questSelectors) => null;
		PendingResult Load (GoogleApiClient apiClient, int[] questSelectors, int sortOrder, bool forceReload) => null;
		/// <summary>
		/// forceReload comes before the ids because a params array must be last; a call with no ids
		/// passes an empty array.
		/// </summary>
		PendingResult LoadByIds (GoogleApiClient apiClient, bool forceReload, params string[] questIds) => null;
		void RegisterQuestUpdateListener (GoogleApiClient apiClient, IQuestUpdateListener listener) { }
		void ShowStateChangedPopup (GoogleApiClient apiClient, string questId) { }
		void UnregisterQuestUpdateListener (GoogleApiClient apiClient) { }
	}

	[Register ("com/google/android/gms/games/quest/QuestUpdateListener", "", "Android.Gms.Games.Quest.IQuestUpdateListenerInvoker")]
	public interface IQuestUpdateListener : IJavaObject {
		/// <summary>
		/// The default body lets a listener implement IQuestUpdateListener without overriding
		/// OnQuestCompleted, in which case completions are ignored.
		/// </summary>
		void OnQuestCompleted (IQuest quest) { }
	}

	[Register ("com/google/android/gms/games/quest/Quest", "", "")]
	public interface IQuest : IJavaObject {
	}
}
