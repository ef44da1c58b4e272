using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']"
	[Register ("com/google/android/gms/games/Player", "", "Android.Gms.Games.IPlayerInvoker")]
	public interface IPlayer : global::Android.OS.IParcelable, global::Android.Gms.Common.Data.IFreezable, IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getDisplayName' and count(parameter)=0]"
		string DisplayName {
			// This getter is registered with IPlayerInvoker's handler, not IGameInvoker's, even
			// though its Java name and descriptor match IGame.DisplayName. Each interface resolves
			// its own connector.
			[Register ("getDisplayName", "()Ljava/lang/String;", "GetGetDisplayNameHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getDisplayName' and count(parameter)=1 and parameter[1][@type='android.database.CharArrayBuffer']]"
		[Register ("getDisplayName", "(Landroid/database/CharArrayBuffer;)V", "GetGetDisplayName_Landroid_database_CharArrayBuffer_Handler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
		void GetDisplayName (global::Android.Database.CharArrayBuffer dataOut);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='hasHiResImage' and count(parameter)=0]"
		bool HasHiResImage {
			// HasHiResImage and HasIconImage are separate boolean getters from the Uri and Url
			// properties below, and nothing in this binding ties their values together.
			[Register ("hasHiResImage", "()Z", "GetHasHiResImageHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='hasIconImage' and count(parameter)=0]"
		bool HasIconImage {
			[Register ("hasIconImage", "()Z", "GetHasIconImageHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getHiResImageUri' and count(parameter)=0]"
		global::Android.Net.Uri HiResImageUri {
			[Register ("getHiResImageUri", "()Landroid/net/Uri;", "GetGetHiResImageUriHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getHiResImageUrl' and count(parameter)=0]"
		string HiResImageUrl {
			[Register ("getHiResImageUrl", "()Ljava/lang/String;", "GetGetHiResImageUrlHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getIconImageUri' and count(parameter)=0]"
		global::Android.Net.Uri IconImageUri {
			[Register ("getIconImageUri", "()Landroid/net/Uri;", "GetGetIconImageUriHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getIconImageUrl' and count(parameter)=0]"
		string IconImageUrl {
			[Register ("getIconImageUrl", "()Ljava/lang/String;", "GetGetIconImageUrlHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getLastPlayedWithTimestamp' and count(parameter)=0]"
		long LastPlayedWithTimestamp {
			// "()J" is a Java long, mapped to the 64-bit C# long. Narrowing this property to int
			// would truncate the value and would no longer agree with the descriptor.
			[Register ("getLastPlayedWithTimestamp", "()J", "GetGetLastPlayedWithTimestampHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getLevelInfo' and count(parameter)=0]"
		global::Android.Gms.Games.PlayerLevelInfo LevelInfo {
			// The descriptor names the Java class com/google/android/gms/games/PlayerLevelInfo,
			// which must correspond to the managed PlayerLevelInfo type that the result is
			// returned as.
			[Register ("getLevelInfo", "()Lcom/google/android/gms/games/PlayerLevelInfo;", "GetGetLevelInfoHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getName' and count(parameter)=0]"
		string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getPlayerId' and count(parameter)=0]"
		string PlayerId {
			// The descriptor must keep "Ljava/lang/String;" with its trailing semicolon, which JNI
			// requires for object types.
			[Register ("getPlayerId", "()Ljava/lang/String;", "GetGetPlayerIdHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getRetrievedTimestamp' and count(parameter)=0]"
		long RetrievedTimestamp {
			[Register ("getRetrievedTimestamp", "()J", "GetGetRetrievedTimestampHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getTitle' and count(parameter)=0]"
		string Title {
			// As with DisplayName, the Title property and the GetTitle overload share one Java
			// name and are told apart only by their descriptors.
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Player']/method[@name='getTitle' and count(parameter)=1 and parameter[1][@type='android.database.CharArrayBuffer']]"
		[Register ("getTitle", "(Landroid/database/CharArrayBuffer;)V", "GetGetTitle_Landroid_database_CharArrayBuffer_Handler:Android.Gms.Games.IPlayerInvoker, Xamarin.GooglePlayServices.Games")]
		void GetTitle (global::Android.Database.CharArrayBuffer dataOut);
	}
}
