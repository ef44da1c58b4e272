using System;
using Android.Runtime;

namespace Android.Gms.Games.Event {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games.event']/interface[@name='Events']"
	[Register ("com/google/android/gms/games/event/Events", "", "Android.Gms.Games.Event.IEventsInvoker")]
	public interface IEvents : IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games.event']/interface[@name='Events']/method[@name='increment' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register ("increment", "(Lcom/google/android/gms/common/api/GoogleApiClient;Ljava/lang/String;I)V", "GetIncrement_Lcom_google_android_gms_common_api_GoogleApiClient_Ljava_lang_String_IHandler:Android.Gms.Games.Event.IEventsInvoker, Xamarin.GooglePlayServices.Games")]
		void Increment (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, string eventId, int incrementAmount);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games.event']/interface[@name='Events']/method[@name='load' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='boolean']]"
		[Register ("load", "(Lcom/google/android/gms/common/api/GoogleApiClient;Z)Lcom/google/android/gms/common/api/PendingResult;", "GetLoad_Lcom_google_android_gms_common_api_GoogleApiClient_ZHandler:Android.Gms.Games.Event.IEventsInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult Load (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, bool forceReload);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games.event']/interface[@name='Events']/method[@name='loadByIds' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.String...']]"
		[Register ("loadByIds", "(Lcom/google/android/gms/common/api/GoogleApiClient;Z[Ljava/lang/String;)Lcom/google/android/gms/common/api/PendingResult;", "GetLoadByIds_Lcom_google_android_gms_common_api_GoogleApiClient_ZarrayLjava_lang_String_Handler:Android.Gms.Games.Event.IEventsInvoker, Xamarin.GooglePlayServices.Games")]
		global::Android.Gms.Common.Apis.PendingResult LoadByIds (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, bool forceReload, params string[] eventIds);
	}
}
