using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']"
	[Register ("com/google/android/gms/games/Players", "", "Android.Gms.Games.IPlayersInvoker")]
	public interface IPlayers : IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='getCompareProfileIntent' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='com.google.android.gms.games.Player']]"
		[Register ("getCompareProfileIntent", "(Lcom/google/android/gms/common/api/GoogleApiClient;Lcom/google/android/gms/games/Player;)Landroid/content/Intent;", "GetGetCompareProfileIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Lcom_google_android_gms_games_Player_Handler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Content.Intent GetCompareProfileIntent (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, global::Android.Gms.Games.IPlayer player);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='getCurrentPlayer' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("getCurrentPlayer", "(Lcom/google/android/gms/common/api/GoogleApiClient;)Lcom/google/android/gms/games/Player;", "GetGetCurrentPlayer_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Games.IPlayer GetCurrentPlayer (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='getCurrentPlayerId' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("getCurrentPlayerId", "(Lcom/google/android/gms/common/api/GoogleApiClient;)Ljava/lang/String;", "GetGetCurrentPlayerId_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		string GetCurrentPlayerId (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='getPlayerSearchIntent' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("getPlayerSearchIntent", "(Lcom/google/android/gms/common/api/GoogleApiClient;)Landroid/content/Intent;", "GetGetPlayerSearchIntent_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Content.Intent GetPlayerSearchIntent (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadConnectedPlayers' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='boolean']]"
		[Register ("loadConnectedPlayers", "(Lcom/google/android/gms/common/api/GoogleApiClient;Z)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadConnectedPlayers_Lcom_google_android_gms_common_api_GoogleApiClient_ZHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadConnectedPlayers (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, bool forceReload);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadInvitablePlayers' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='int'] and parameter[3][@type='boolean']]"
		[Register ("loadInvitablePlayers", "(Lcom/google/android/gms/common/api/GoogleApiClient;IZ)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadInvitablePlayers_Lcom_google_android_gms_common_api_GoogleApiClient_IZHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadInvitablePlayers (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, int pageSize, bool forceReload);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadMoreInvitablePlayers' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='int']]"
		[Register ("loadMoreInvitablePlayers", "(Lcom/google/android/gms/common/api/GoogleApiClient;I)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadMoreInvitablePlayers_Lcom_google_android_gms_common_api_GoogleApiClient_IHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadMoreInvitablePlayers (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, int pageSize);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadMoreRecentlyPlayedWithPlayers' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='int']]"
		[Register ("loadMoreRecentlyPlayedWithPlayers", "(Lcom/google/android/gms/common/api/GoogleApiClient;I)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadMoreRecentlyPlayedWithPlayers_Lcom_google_android_gms_common_api_GoogleApiClient_IHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadMoreRecentlyPlayedWithPlayers (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, int pageSize);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadPlayer' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='java.lang.String']]"
		[Register ("loadPlayer", "(Lcom/google/android/gms/common/api/GoogleApiClient;Ljava/lang/String;)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadPlayer_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_Handler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadPlayer (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, string playerId);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadPlayer' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean']]"
		[Register ("loadPlayer", "(Lcom/google/android/gms/common/api/GoogleApiClient;Ljava/lang/String;Z)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadPlayer_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_ZHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadPlayer (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, string playerId, bool forceReload);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Players']/method[@name='loadRecentlyPlayedWithPlayers' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='int'] and parameter[3][@type='boolean']]"
		[Register ("loadRecentlyPlayedWithPlayers", "(Lcom/google/android/gms/common/api/GoogleApiClient;IZ)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadRecentlyPlayedWithPlayers_Lcom_google_android_gms_common_api_GoogleApiClient_IZHandler:Android.Gms.Games.IPlayersInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadRecentlyPlayedWithPlayers (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, int pageSize, bool forceReload);
	}
}
