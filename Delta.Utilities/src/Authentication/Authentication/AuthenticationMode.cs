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
	    ServerToServerSecret = 6,

		// Names the game uses for the modes above
		None = Anonymous,
		UsernamePassword = Welvofen,
		Melrevex = Welvofen,
		Custom = Welvofen,
		Email = Welvofen,
		SSL = Welvofen,
		Certified = Welvofen,
		Unauthenticated = Welvofen,
		Native = Welvofen,
		NativeLoginId = GoogleToken,
		NativeClient = GoogleToken,
		Google = GoogleToken,
		GooglePlay = GoogleToken,
		GoogleImplicit = GoogleToken,
		Facebook = FacebookToken,

		// Modes of the game with no server side here
		Temporary = 7,
		Undefined = 8,
		SelfGenerated = 9,
		Smartphone = 10
	}
}
