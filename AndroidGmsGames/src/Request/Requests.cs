/*
 * Declares the managed Requests API with default bodies: queries return null, the limit getters
 * return 0 and the listener calls do nothing, so an implementer that overrides nothing sends and
 * receives no requests.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Games.Request {

	// The Java Requests API. IRequestsInvoker holds no calls into Java, so a member answers as an absent
	// Java object would: null or 0, and nothing done.
	[Register ("com/google/android/gms/games/request/Requests", "", "Android.Gms.Games.Request.IRequestsInvoker")]
	public interface IRequests : IJavaObject {
		PendingResult AcceptRequest (GoogleApiClient apiClient, string requestId) => null;
		PendingResult AcceptRequests (GoogleApiClient apiClient, IList<string> requestIds) => null;
		PendingResult DismissRequest (GoogleApiClient apiClient, string requestId) => null;
		PendingResult DismissRequests (GoogleApiClient apiClient, IList<string> requestIds) => null;
		/// <summary>
		/// The default gives null, not an empty list, so enumerating the result with foreach throws
		/// NullReferenceException unless the caller checks first; the same holds for
		/// GetGameRequestsFromInboxResponse.
		/// </summary>
		IList<IGameRequest> GetGameRequestsFromBundle (Bundle extras) => null;
		IList<IGameRequest> GetGameRequestsFromInboxResponse (Intent response) => null;
		Intent GetInboxIntent (GoogleApiClient apiClient) => null;
		int GetMaxLifetimeDays (GoogleApiClient apiClient) => 0;
		/// <summary>
		/// With both limits at 0, a caller checking payload.Length against GetMaxPayloadSize
		/// accepts only an empty payload.
		/// </summary>
		int GetMaxPayloadSize (GoogleApiClient apiClient) => 0;
		Intent GetSendIntent (GoogleApiClient apiClient, int type, byte[] payload, int requestLifetimeDays, Bitmap icon, string description) => null;
		PendingResult LoadRequests (GoogleApiClient apiClient, int requestDirection, int types, int sortOrder) => null;
		/// <summary>
		/// No listener is kept, so UnregisterRequestListener has nothing to undo.
		/// </summary>
		void RegisterRequestListener (GoogleApiClient apiClient, IOnRequestReceivedListener listener) { }
		void UnregisterRequestListener (GoogleApiClient apiClient) { }
	}

	[Register ("com/google/android/gms/games/request/GameRequest", "", "")]
	public interface IGameRequest : IJavaObject {
	}

	[Register ("com/google/android/gms/games/request/OnRequestReceivedListener", "", "")]
	public interface IOnRequestReceivedListener : IJavaObject {
	}
}
