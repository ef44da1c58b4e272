/*
 * Declares the managed form of the Java Leaderboards API as an interface whose members all carry
 * default bodies: each Intent or PendingResult member returns null and each void member does
 * nothing, so an implementer that overrides none of them hands back null for every query. The
 * third Register argument names the invoker type used to wrap a Java object as this interface.
 */
using System;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Runtime;

namespace Android.Gms.Games.LeaderBoard {

	// The Java Leaderboards API. ILeaderboardsInvoker holds no calls into Java, so a member answers as an
	// absent Java object would: null, and nothing done.
	[Register ("com/google/android/gms/games/leaderboard/Leaderboards", "", "Android.Gms.Games.LeaderBoard.ILeaderboardsInvoker")]
	public interface ILeaderboards : IJavaObject {
		Intent GetAllLeaderboardsIntent (GoogleApiClient apiClient) => null;
		Intent GetLeaderboardIntent (GoogleApiClient apiClient, string leaderboardId) => null;
		Intent GetLeaderboardIntent (GoogleApiClient apiClient, string leaderboardId, int timeSpan) => null;
		Intent GetLeaderboardIntent (GoogleApiClient apiClient, string leaderboardId, int timeSpan, int collection) => null;
		/// <summary>
		/// Like every PendingResult member here, this default gives null, so a caller must check it
		/// before waiting on the result or setting a callback.
		/// </summary>
		PendingResult LoadCurrentPlayerLeaderboardScore (GoogleApiClient apiClient, string leaderboardId, int span, int leaderboardCollection) => null;
		PendingResult LoadLeaderboardMetadata (GoogleApiClient apiClient, bool forceReload) => null;
		PendingResult LoadLeaderboardMetadata (GoogleApiClient apiClient, string leaderboardId, bool forceReload) => null;
		PendingResult LoadMoreScores (GoogleApiClient apiClient, LeaderboardScoreBuffer buffer, int maxResults, int pageDirection) => null;
		PendingResult LoadPlayerCenteredScores (GoogleApiClient apiClient, string leaderboardId, int span, int leaderboardCollection, int maxResults) => null;
		PendingResult LoadPlayerCenteredScores (GoogleApiClient apiClient, string leaderboardId, int span, int leaderboardCollection, int maxResults, bool forceReload) => null;
		PendingResult LoadTopScores (GoogleApiClient apiClient, string leaderboardId, int span, int leaderboardCollection, int maxResults) => null;
		PendingResult LoadTopScores (GoogleApiClient apiClient, string leaderboardId, int span, int leaderboardCollection, int maxResults, bool forceReload) => null;
		/// <summary>
		/// SubmitScore returns nothing, so unlike SubmitScoreImmediate a caller gets no result to
		/// check; both defaults send nothing.
		/// </summary>
		void SubmitScore (GoogleApiClient apiClient, string leaderboardId, long score) { }
		void SubmitScore (GoogleApiClient apiClient, string leaderboardId, long score, string scoreTag) { }
		PendingResult SubmitScoreImmediate (GoogleApiClient apiClient, string leaderboardId, long score) => null;
		PendingResult SubmitScoreImmediate (GoogleApiClient apiClient, string leaderboardId, long score, string scoreTag) => null;
	}

	/// <summary>
	/// DoNotGenerateAcw keeps the build from generating a Java wrapper class, so this sealed type
	/// only stands for the existing Java class.
	/// </summary>
	[Register ("com/google/android/gms/games/leaderboard/LeaderboardScoreBuffer", DoNotGenerateAcw=true)]
	public sealed class LeaderboardScoreBuffer : Java.Lang.Object {
	}
}
