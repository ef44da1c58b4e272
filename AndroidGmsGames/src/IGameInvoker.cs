using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']"
	[Register ("com/google/android/gms/games/Game", "", "Android.Gms.Games.IGameInvoker")]
	public interface IGame : global::Android.OS.IParcelable, global::Android.Gms.Common.Data.IFreezable, IDisposable, IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='areSnapshotsEnabled' and count(parameter)=0]"
		[Register ("areSnapshotsEnabled", "()Z", "GetAreSnapshotsEnabledHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
		bool AreSnapshotsEnabled ();

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getAchievementTotalCount' and count(parameter)=0]"
		int AchievementTotalCount {
			// The attribute sits on the get accessor because Java has only the method
			// getAchievementTotalCount, and the property is a managed view of it. The descriptor
			// "()I" means no arguments and a Java int, which matches the 32-bit C# int.
			[Register ("getAchievementTotalCount", "()I", "GetGetAchievementTotalCountHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getApplicationId' and count(parameter)=0]"
		string ApplicationId {
			// The text before the colon in the connector names a static handler on IGameInvoker,
			// and the text after it is an assembly-qualified type name. Both are looked up by
			// string at runtime, so renaming that handler, the invoker type or the assembly breaks
			// calls from Java without any compile error.
			[Register ("getApplicationId", "()Ljava/lang/String;", "GetGetApplicationIdHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDescription' and count(parameter)=0]"
		string Description {
			// This property and the GetDescription method below share the Java name
			// getDescription. Only the descriptors "()Ljava/lang/String;" and
			// "(Landroid/database/CharArrayBuffer;)V" tell them apart, so neither may be edited to
			// match the other.
			[Register ("getDescription", "()Ljava/lang/String;", "GetGetDescriptionHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDescription' and count(parameter)=1 and parameter[1][@type='android.database.CharArrayBuffer']]"
		[Register ("getDescription", "(Landroid/database/CharArrayBuffer;)V", "GetGetDescription_Landroid_database_CharArrayBuffer_Handler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
		void GetDescription (global::Android.Database.CharArrayBuffer dataOut);

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDeveloperName' and count(parameter)=0]"
		string DeveloperName {
			[Register ("getDeveloperName", "()Ljava/lang/String;", "GetGetDeveloperNameHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDeveloperName' and count(parameter)=1 and parameter[1][@type='android.database.CharArrayBuffer']]"
		[Register ("getDeveloperName", "(Landroid/database/CharArrayBuffer;)V", "GetGetDeveloperName_Landroid_database_CharArrayBuffer_Handler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
		void GetDeveloperName (global::Android.Database.CharArrayBuffer dataOut);

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDisplayName' and count(parameter)=0]"
		string DisplayName {
			// This is the same pairing as Description. The property's descriptor returns a String,
			// while the GetDisplayName overload takes the caller's buffer and returns void.
			[Register ("getDisplayName", "()Ljava/lang/String;", "GetGetDisplayNameHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getDisplayName' and count(parameter)=1 and parameter[1][@type='android.database.CharArrayBuffer']]"
		[Register ("getDisplayName", "(Landroid/database/CharArrayBuffer;)V", "GetGetDisplayName_Landroid_database_CharArrayBuffer_Handler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
		void GetDisplayName (global::Android.Database.CharArrayBuffer dataOut);

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getFeaturedImageUri' and count(parameter)=0]"
		global::Android.Net.Uri FeaturedImageUri {
			// Uri and Url getters come in pairs. The Uri getter returns an Android.Net.Uri wrapper
			// around a Java object, and the Url getter returns a plain string. Each descriptor
			// must stay in step with its return type.
			[Register ("getFeaturedImageUri", "()Landroid/net/Uri;", "GetGetFeaturedImageUriHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getFeaturedImageUrl' and count(parameter)=0]"
		string FeaturedImageUrl {
			[Register ("getFeaturedImageUrl", "()Ljava/lang/String;", "GetGetFeaturedImageUrlHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='hasGamepadSupport' and count(parameter)=0]"
		bool HasGamepadSupport {
			// Java methods without a get prefix, such as hasGamepadSupport and isMuted, still bind
			// by their exact name. "()Z" is a Java boolean, mapped to bool.
			[Register ("hasGamepadSupport", "()Z", "GetHasGamepadSupportHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getHiResImageUri' and count(parameter)=0]"
		global::Android.Net.Uri HiResImageUri {
			[Register ("getHiResImageUri", "()Landroid/net/Uri;", "GetGetHiResImageUriHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getHiResImageUrl' and count(parameter)=0]"
		string HiResImageUrl {
			[Register ("getHiResImageUrl", "()Ljava/lang/String;", "GetGetHiResImageUrlHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getIconImageUri' and count(parameter)=0]"
		global::Android.Net.Uri IconImageUri {
			[Register ("getIconImageUri", "()Landroid/net/Uri;", "GetGetIconImageUriHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getIconImageUrl' and count(parameter)=0]"
		string IconImageUrl {
			[Register ("getIconImageUrl", "()Ljava/lang/String;", "GetGetIconImageUrlHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='isMuted' and count(parameter)=0]"
		bool IsMuted {
			[Register ("isMuted", "()Z", "GetIsMutedHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='isRealTimeMultiplayerEnabled' and count(parameter)=0]"
		bool IsRealTimeMultiplayerEnabled {
			[Register ("isRealTimeMultiplayerEnabled", "()Z", "GetIsRealTimeMultiplayerEnabledHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='isTurnBasedMultiplayerEnabled' and count(parameter)=0]"
		bool IsTurnBasedMultiplayerEnabled {
			[Register ("isTurnBasedMultiplayerEnabled", "()Z", "GetIsTurnBasedMultiplayerEnabledHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getLeaderboardCount' and count(parameter)=0]"
		int LeaderboardCount {
			[Register ("getLeaderboardCount", "()I", "GetGetLeaderboardCountHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getPrimaryCategory' and count(parameter)=0]"
		string PrimaryCategory {
			[Register ("getPrimaryCategory", "()Ljava/lang/String;", "GetGetPrimaryCategoryHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getSecondaryCategory' and count(parameter)=0]"
		string SecondaryCategory {
			[Register ("getSecondaryCategory", "()Ljava/lang/String;", "GetGetSecondaryCategoryHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.google.android.gms.games']/interface[@name='Game']/method[@name='getThemeColor' and count(parameter)=0]"
		string ThemeColor {
			// This is declared as a plain string, and nothing in this binding parses it into a
			// color value.
			[Register ("getThemeColor", "()Ljava/lang/String;", "GetGetThemeColorHandler:Android.Gms.Games.IGameInvoker, Xamarin.GooglePlayServices.Games")]
			get;
		}
	}
}
