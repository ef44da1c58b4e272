using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Notifications']"
	[Register ("com/google/android/gms/games/Notifications", "", "Android.Gms.Games.INotificationsInvoker")]
	public interface INotifications : IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Notifications']/method[@name='clear' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient'] and parameter[2][@type='int']]"
		[Register ("clear", "(Lcom/google/android/gms/common/api/GoogleApiClient;I)V", "GetClear_Lcom_google_android_gms_common_api_GoogleApiClient_IHandler:Android.Gms.Games.INotificationsInvoker, Xamarin.GooglePlayServices.Games")]
		void Clear (global::Android.Gms.Common.Apis.GoogleApiClient apiClient, int notificationTypes);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Notifications']/method[@name='clearAll' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.common.api.GoogleApiClient']]"
		[Register ("clearAll", "(Lcom/google/android/gms/common/api/GoogleApiClient;)V", "GetClearAll_Lcom_google_android_gms_common_api_GoogleApiClient_Handler:Android.Gms.Games.INotificationsInvoker, Xamarin.GooglePlayServices.Games")]
		void ClearAll (global::Android.Gms.Common.Apis.GoogleApiClient apiClient);
	}
}
