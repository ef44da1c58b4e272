/*
 * Android Google sign-in client built on NativeClient, working through the Google session held by
 * the current MonoDroidActivity. Connect reuses an open session with an unexpired token or asks
 * the activity to open one. It then blocks until OnConnectionResult signals completion and copies
 * the token, expiry and user id from the session. Disconnect clears the base state and closes the
 * session, while ErrorCode and GetStatusCode expose the session's numeric result codes and their
 * names.
 */
using Delta.Platforms.MonoDroid;
using Delta.Platforms.MonoDroid.PlayServices;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities;
using System;
using System.Threading;
using Android.Gms.Common.Apis;

namespace SoulcraftArena.Authentication
{
    class GoogleClient : NativeClient
    {
        /// <summary>
        /// Prefers the connection result code over the activity response code. It returns -1 when
        /// neither is above -1 or when there is no activity or session.
        /// </summary>
        public override int ErrorCode
        {
            get
            {
                MonoDroidActivity activity = MonoDroidActivity.Current;
                if (activity != null && activity.GoogleSession != null)
                {
                    if (activity.GoogleSession.ConnectionResultCode > -1)
                    {
                        return activity.GoogleSession.ConnectionResultCode;
                    }
                    else if (activity.GoogleSession.ActivityResponseCode > -1)
                    {
                        return activity.GoogleSession.ActivityResponseCode;
                    }
                }

                return -1;
            }
        }

        internal GoogleClient()
        {
        }

        internal override void Connect()
        {
            // Set first because the wait loop below polls this flag until OnConnectionResult or
            // one of the branches below clears it.
            isConnecting = true;

            MonoDroidActivity activity = MonoDroidActivity.Current;
            if (activity != null)
            {
                // An open session with an unexpired token needs no new sign-in, so the flag is
                // cleared at once and the loop below ends immediately.
                if (activity.GoogleSession.IsOpened && !activity.GoogleSession.IsTokenExpired)
                {
                    isConnecting = false;
                }
                else
                {
                    // The callback is registered before the open call, so a completion that
                    // arrives during the call still reaches this client.
                    activity.GoogleSession.ConnectionResult = new SessionConnectionResultDelegate(this.OnConnectionResult);
                    activity.OpenGoogleSession();
                }
            }
            else
            {
                isConnecting = false;
            }

            // Blocks the calling thread, checking every 10 ms, until isConnecting is false; the
            // callback must be delivered on another thread for the flag to be cleared.
            while (isConnecting)
            {
                System.Threading.Thread.Sleep(10);
            }

            if (activity != null)
            {
                // Success is judged by IsOpened; on failure the token is emptied and the expiry
                // set to now, so IsConnected reports false.
                if (activity.GoogleSession.IsOpened)
                {
                    this.accessToken = activity.GoogleSession.Token;
                    this.tokenExpirationTime = activity.GoogleSession.ExpirationDate;
                    // A null user id from the session becomes an empty string.
                    this.UserId = activity.GoogleSession.UserId ?? "";
                }
                else
                {
                    this.accessToken = "";
                    this.tokenExpirationTime = DateTime.UtcNow;
                }
            }
        }

        internal override void Disconnect()
        {
            base.Disconnect();
            MonoDroidActivity activity = MonoDroidActivity.Current;
            if (activity != null)
            {
                // base.Disconnect has already reset the local token state before the activity
                // closes the Google session.
                activity.CloseGoogleSession();
            }
        }

        private void OnConnectionResult(GoogleApiClient session)
        {
            MonoDroidActivity activity = MonoDroidActivity.Current;
            if (activity != null)
            {
                // Clears the callback so it fires once for each Connect; Connect registers it
                // again whenever it opens a session.
                activity.GoogleSession.ConnectionResult = null;
            }
            this.isConnecting = false;
        }

        public override string GetStatusCode(int nativeErrorCode)
        {
            // Codes without a case, such as 12, stay Unknown; the result is the enum member's
            // name, so 7 gives "NetworkError".
            SoulcraftArena.Authentication.GoogleStatusCode errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.Unknown;
            switch (nativeErrorCode)
            {
                case 10001: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultReconnectRequired; break;
                case 10002: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultSignInFailed; break;
                case 10003: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultLicenseFailed; break;
                case 10004: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultAppMisconfigured; break;
                case 10005: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultLeftRoom; break;
                case 10006: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultNetworkFailure; break;
                case 10007: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResultSendRequestFailed; break;
                case 0: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.Success; break;
                case 1: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ServiceMissing; break;
                case 2: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ServiceVersionUpdateRequired; break;
                case 3: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ServiceDisabled; break;
                case 4: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.SignInRequired; break;
                case 5: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.InvalidAccount; break;
                case 6: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ResolutionRequired; break;
                case 7: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.NetworkError; break;
                case 8: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.InternalError; break;
                case 9: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.ServiceInvalid; break;
                case 10: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.DeveloperError; break;
                case 11: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.LicenseCheckFailed; break;
                case 13: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.Canceled; break;
                case 14: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.Timeout; break;
                case 15: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.Interrupted; break;
                case 1500: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.DriveExternalStorageRequired; break;
                case 2001: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.UserNotGrantedAccess; break;
                case 2002: errorStatusCode = SoulcraftArena.Authentication.GoogleStatusCode.UnexpectedError; break;
            }
            return errorStatusCode.ToString();
        }
    }
}
