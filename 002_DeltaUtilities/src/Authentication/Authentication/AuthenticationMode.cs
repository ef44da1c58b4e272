namespace Delta.Utilities.Authentication.Authentication
{
	public enum AuthenticationMode : byte
	{
	    Anonymous = 0,
	    UsernameOnly = 1,
	    /// <summary>
	    /// Login with username and password
	    /// </summary>
	    Welvofen = 2,

	    /// <summary>
	    /// Login with token
	    /// </summary>
	    WelvofenToken = 3,

	    GoogleToken = 4,
	    FacebookToken = 5,

		SteamSessionTicket = 5,

        /// <summary>
        /// Login with precalculated token without TimeOuts
        /// </summary>
	    ServerToServerSecret = 6
	}
}
