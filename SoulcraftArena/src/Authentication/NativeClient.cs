/*
 * Base for platform sign-in clients. It holds an access token, its UTC expiry, a user id and a
 * connecting flag that subclasses manage in Connect. A client counts as connected only with a
 * non-empty, unexpired token. MakeSureIsConnected connects on demand, and Disconnect restores the
 * empty state the constructor sets.
 */
using System;
using Delta.Platforms.MonoDroid;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities;
using System.Text.RegularExpressions;

namespace SoulcraftArena.Authentication
{
	internal abstract class NativeClient
	{
        public string Token { get { return this.accessToken; } }
        protected String accessToken;
        public String UserId { get; protected set; }
        protected DateTime tokenExpirationTime;
        protected bool isConnecting;

        public bool IsConnected
        {
            get
            {
                // A null or empty token is never connected, whatever the expiry.
                return this.accessToken != null && this.accessToken != "" && !this.IsTokenExpired;
            }
        }

        public bool IsTokenExpired
        {
            get
            {
                return DateTime.UtcNow > this.tokenExpirationTime;
            }
        }

        /// <summary>
        /// This property returns the error code occured at login
        /// </summary>
        public abstract int ErrorCode { get; }

        internal NativeClient()
        {
            this.UserId = "";
            this.accessToken = "";
            this.isConnecting = false;
            this.tokenExpirationTime = DateTime.UtcNow;
        }

        public abstract string GetStatusCode(int errorCode);

        internal virtual void Disconnect()
        {
            this.UserId = "";
            this.accessToken = "";
            this.isConnecting = false;
            this.tokenExpirationTime = DateTime.UtcNow;
        }

        internal abstract void Connect();

        internal bool MakeSureIsConnected()
        {
            if (!this.IsConnected)
            {
                this.Connect();
            }
            // Reads the state again after Connect, so false means the attempt left no usable
            // token.
            return this.IsConnected;
        }

        protected bool IsUserNameValid(string realUserName)
        {
            if (realUserName == null || realUserName.Equals(""))
            {
                return false;
            }
            // The name must start with a letter or digit, may then have one apostrophe and needs
            // at least one more allowed character: "ab" and "a'b" pass, while "a", "a'" and "'ab"
            // fail.
            return Regex.IsMatch(realUserName, @"^[A-Za-z0-9]'?([A-Za-z0-9]|[ .\-_@!$%&\(\)*+/:,;<=>\[\]\\\^\{\}\|~\?])+$", RegexOptions.IgnoreCase);
        }
	}
}
