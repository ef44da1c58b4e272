// Stand-in for the Delta engine's Android activity: one activity object for the whole run, with the hooks the
// game sets for activity events; a host raises those events through the On...Pressed/Created/Destroyed/Result methods.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.Util;
using Delta.Engine;
using Delta.Platforms.MonoDroid.Analytics;
using Delta.Platforms.MonoDroid.PlayServices;

namespace Delta.Platforms.MonoDroid
{
	public class MonoDroidActivity : Activity
	{
		#region Static
		/// <summary>Running on a TV box instead of a phone or tablet.</summary>
		public static bool isAndroidTV;

		public static Action OnActivityCreate;
		public static Action OnActivityDestroy;
		public static Action OnBackButtonPressed;
		public static Action OnHomeButtonPressed;
		public static Action<int, Result, Intent> OnHandleActivityResult;

		/// <summary>Leaving the app with the home button ends the game.</summary>
		public static bool KillOnHomePress { get; set; }

		public static MonoDroidActivity Current { get; } = new MonoDroidActivity();

		public static Context CurrentContext { get { return Current; } }

		/// <summary>A short on-screen hint (a toast on the phone); logged here.</summary>
		public static void ShowBackButtonHint(string message)
		{
			Log.Info("MonoDroidActivity", message);
		}
		#endregion

		#region Instance
		private readonly Dictionary<TrackerName, Tracker> trackers = new Dictionary<TrackerName, Tracker>();

		public GoogleSession GoogleSession { get; } = new GoogleSession();

		public YouTubeHelper YouTubeHelper { get; } = new YouTubeHelper();

		public Tracker GetTracker(TrackerName trackerName)
		{
			Tracker tracker;
			if (!trackers.TryGetValue(trackerName, out tracker))
			{
				trackers[trackerName] = tracker = new Tracker();
			}
			return tracker;
		}

		/// <summary>Tries to sign in with Google: it is not available here, the session reports that at once.</summary>
		public void OpenGoogleSession()
		{
			GoogleSession.Open();
		}

		/// <summary>The session is never open here.</summary>
		public void CloseGoogleSession()
		{
		}

		/// <summary>Gold spent, reported to the publisher's Korean SDK; logged here.</summary>
		public void UseGoldAvocadoSDK(string eventName, string item, int gold, int amount)
		{
			Log.Info("AvocadoSDK", eventName + " " + item + ": gold " + gold + ", used " + amount);
		}

		/// <summary>Gold gained, reported to the publisher's Korean SDK; logged here.</summary>
		public void GainGoldAvocadoSDK(string eventName, string reason, int gold, int amount)
		{
			Log.Info("AvocadoSDK", eventName + " " + reason + ": gold " + gold + ", gained " + amount);
		}

		public void OnCreated()
		{
			OnActivityCreate?.Invoke();
		}

		public void OnDestroyed()
		{
			OnActivityDestroy?.Invoke();
		}

		public void OnBackPressed()
		{
			OnBackButtonPressed?.Invoke();
		}

		/// <summary>The app goes to the background; it ends when KillOnHomePress is set.</summary>
		public void OnHomePressed()
		{
			OnHomeButtonPressed?.Invoke();
			if (KillOnHomePress)
			{
				Application.Quit();
			}
		}

		public void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			OnHandleActivityResult?.Invoke(requestCode, resultCode, data);
		}
		#endregion
	}
}
