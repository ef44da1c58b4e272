/*
 * Declares the managed form of the Java turn-based multiplayer API; every member has a default
 * body, so a type that overrides nothing returns null for each Intent and PendingResult, 0 for
 * GetMaxMatchDataSize, and does nothing in the void members. Every member takes the
 * GoogleApiClient first, and FinishMatch and TakeTurn each come in array and IList forms for
 * participant results.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Runtime;

namespace Android.Gms.Games.MultiPlayer.TurnBased {

	// The Java TurnBasedMultiplayer API. ITurnBasedMultiplayerInvoker holds no calls into Java, so a member
	// answers as an absent Java object would: null or 0, and nothing done.
	[Register ("com/google/android/gms/games/multiplayer/turnbased/TurnBasedMultiplayer", "", "Android.Gms.Games.MultiPlayer.TurnBased.ITurnBasedMultiplayerInvoker")]
	public interface ITurnBasedMultiplayer : IJavaObject {
		PendingResult AcceptInvitation (GoogleApiClient apiClient, string invitationId) => null;
		PendingResult CancelMatch (GoogleApiClient apiClient, string matchId) => null;
		PendingResult CreateMatch (GoogleApiClient apiClient, TurnBasedMatchConfig config) => null;
		void DeclineInvitation (GoogleApiClient apiClient, string invitationId) { }
		void DismissInvitation (GoogleApiClient apiClient, string invitationId) { }
		void DismissMatch (GoogleApiClient apiClient, string matchId) { }
		PendingResult FinishMatch (GoogleApiClient apiClient, string matchId) => null;
		/// <summary>
		/// Because results is params, FinishMatch(client, id, data) with no results binds here with
		/// an empty array, since the IList overload needs a fourth argument.
		/// </summary>
		PendingResult FinishMatch (GoogleApiClient apiClient, string matchId, byte[] matchData, params ParticipantResult[] results) => null;
		PendingResult FinishMatch (GoogleApiClient apiClient, string matchId, byte[] matchData, IList<ParticipantResult> results) => null;
		Intent GetInboxIntent (GoogleApiClient apiClient) => null;
		/// <summary>
		/// The default 0 means a size check such as data.Length &lt;= GetMaxMatchDataSize(client)
		/// passes only for an empty array.
		/// </summary>
		int GetMaxMatchDataSize (GoogleApiClient apiClient) => 0;
		Intent GetSelectOpponentsIntent (GoogleApiClient apiClient, int minPlayers, int maxPlayers) => null;
		Intent GetSelectOpponentsIntent (GoogleApiClient apiClient, int minPlayers, int maxPlayers, bool allowAutomatch) => null;
		PendingResult LeaveMatch (GoogleApiClient apiClient, string matchId) => null;
		PendingResult LeaveMatchDuringTurn (GoogleApiClient apiClient, string matchId, string pendingParticipantId) => null;
		PendingResult LoadMatch (GoogleApiClient apiClient, string matchId) => null;
		PendingResult LoadMatchesByStatus (GoogleApiClient apiClient, int invitationSortOrder, int[] matchTurnStatuses) => null;
		PendingResult LoadMatchesByStatus (GoogleApiClient apiClient, int[] matchTurnStatuses) => null;
		/// <summary>
		/// The default keeps no reference to the listener, so no updates reach it, and
		/// UnregisterMatchUpdateListener has nothing to remove.
		/// </summary>
		void RegisterMatchUpdateListener (GoogleApiClient apiClient, IOnTurnBasedMatchUpdateReceivedListener listener) { }
		PendingResult Rematch (GoogleApiClient apiClient, string matchId) => null;
		/// <summary>
		/// A four-argument TakeTurn call binds to this overload, since C# prefers a normal-form
		/// match over the params overload in its expanded form with no results.
		/// </summary>
		PendingResult TakeTurn (GoogleApiClient apiClient, string matchId, byte[] matchData, string pendingParticipantId) => null;
		PendingResult TakeTurn (GoogleApiClient apiClient, string matchId, byte[] matchData, string pendingParticipantId, params ParticipantResult[] results) => null;
		PendingResult TakeTurn (GoogleApiClient apiClient, string matchId, byte[] matchData, string pendingParticipantId, IList<ParticipantResult> results) => null;
		void UnregisterMatchUpdateListener (GoogleApiClient apiClient) { }
	}

	/// <summary>
	/// Not sealed, unlike ParticipantResult, so it can be subclassed; DoNotGenerateAcw means no
	/// Java wrapper class is generated for it.
	/// </summary>
	[Register ("com/google/android/gms/games/multiplayer/turnbased/TurnBasedMatchConfig", DoNotGenerateAcw=true)]
	public class TurnBasedMatchConfig : Java.Lang.Object {
	}

	[Register ("com/google/android/gms/games/multiplayer/turnbased/OnTurnBasedMatchUpdateReceivedListener", "", "")]
	public interface IOnTurnBasedMatchUpdateReceivedListener : IJavaObject {
	}
}
