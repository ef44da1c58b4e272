// Stand-in for Mono.Android's Android.Net.Wifi: this machine has no Wi-Fi connection, so the address reads 0.
namespace Android.Net.Wifi
{
	public class WifiManager : Java.Lang.Object
	{
		public WifiInfo ConnectionInfo { get; } = new WifiInfo();
	}

	public class WifiInfo : Java.Lang.Object
	{
		public int IpAddress { get { return 0; } }
	}
}
