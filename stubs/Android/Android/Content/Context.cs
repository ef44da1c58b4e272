// Stand-in for Mono.Android's Android.Content: Context, Intent and the service-binding types. No other apps or
// system services run here, so a bind finds no service and a broadcast reaches no receiver.
using System;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Flags]
	public enum Bind { AutoCreate = 1 }

	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected(ComponentName name, IBinder service);
		void OnServiceDisconnected(ComponentName name);
	}

	public class ComponentName : Java.Lang.Object { }

	public class IntentSender : Java.Lang.Object { }

	public class Context : Java.Lang.Object
	{
		public const string WifiService = "wifi";

		public virtual Context ApplicationContext { get { return this; } }
		public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) { return false; }
		public virtual void UnbindService(IServiceConnection conn) { }
		public virtual void SendBroadcast(Intent intent) { }
		public virtual ComponentName StartService(Intent service) { return null; }

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			return name == WifiService ? new Android.Net.Wifi.WifiManager() : null;
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";

		public Intent() { }
		public Intent(string action) { }
		public Intent(Context packageContext, Type type) { }

		// Nothing here reads an intent's package or data.
		public Intent SetPackage(string packageName) { return this; }
		public Intent SetData(Android.Net.Uri data) { return this; }

		// Nothing here puts extras into an intent.
		public int GetIntExtra(string name, int defaultValue) { return defaultValue; }
		public string GetStringExtra(string name) { return null; }
	}
}
