using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='GamesMetadata']"
	[Register ("com/google/android/gms/games/GamesMetadata", "", "Android.Gms.Games.IGamesMetadataInvoker")]
	public interface IGamesMetadata : IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='GamesMetadata']/method[@name='getCurrentGame' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("getCurrentGame", "(Lcom/google/android/gms/common/api/GoogleApiClient;)Lcom/google/android/gms/games/Game;", "GetGetCurrentGame_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.IGamesMetadataInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Games.IGame GetCurrentGame (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='GamesMetadata']/method[@name='loadGame' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("loadGame", "(Lcom/google/android/gms/common/api/GoogleApiClient;)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadGame_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.IGamesMetadataInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadGame (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);
	}
}
