// Stand-in for Google Play services' common client types (Xamarin.GooglePlayServices.Basement/Base).
using Android.Runtime;

namespace Android.Gms.Common.Apis
{
	public class GoogleApiClient : Java.Lang.Object { }

	public class PendingResult : Java.Lang.Object { }
}

namespace Android.Gms.Common.Data
{
	public interface IFreezable : IJavaObject { }
}
