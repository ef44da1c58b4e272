// Stand-in for the Delta engine's Google sign-in session: Google sign-in is not available here, so the session
// stays closed and reports Google Play services as missing.
using System;
using Android.Gms.Common.Apis;
using Android.Util;

namespace Delta.Platforms.MonoDroid.PlayServices
{
	/// <summary>Called when an attempt to open the session has ended, opened or not.</summary>
	public delegate void SessionConnectionResultDelegate(GoogleApiClient session);

	public class GoogleSession
	{
		/// <summary>Google's ConnectionResult code SERVICE_MISSING.</summary>
		private const int ServiceMissing = 1;

		public bool IsOpened { get { return false; } }
		public bool IsTokenExpired { get { return true; } }
		public string Token { get { return ""; } }
		public DateTime ExpirationDate { get { return DateTime.MinValue; } }
		public string UserId { get { return null; } }

		/// <summary>Result code of the last connection attempt; -1 when none was made.</summary>
		public int ConnectionResultCode { get; private set; } = -1;

		/// <summary>Result code of the sign-in activity; -1 as none runs here.</summary>
		public int ActivityResponseCode { get { return -1; } }

		public SessionConnectionResultDelegate ConnectionResult { get; set; }

		/// <summary>The attempt ends at once: the session stays closed.</summary>
		internal void Open()
		{
			Log.Info("GoogleSession", "Google sign-in is not available here; the session stays closed");
			ConnectionResultCode = ServiceMissing;
			if (ConnectionResult != null)
			{
				ConnectionResult(null);
			}
		}
	}
}
