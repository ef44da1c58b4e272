namespace Delta.Utilities.Authentication.Authentication
{
    /// <summary>
    /// This enum is used when requesting the authentication endpoint
    /// </summary>
    public enum AuthenticationMode : byte
    {
        /// <summary>
        /// Login directly without any personal data 
        /// </summary>
        Anonymous = 0,


        /// <summary>
        /// Only needing a username to be entered, you need to validate it later to be 100% sure the user is there
        /// </summary>
        UsernameOnly = 1,

        /// <summary>
        /// Just Username and password combo, you need to validate it later to be 100% sure the user is there
        /// </summary>
        Welvofen = 2,

        /// <summary>
        /// When you've successfully validated a username/password it will return your unique access key and an AMW valid access token
        /// </summary>
        WelvofenToken = 3,

        /// <summary>
        /// Encrypted token and profile, therefor no need to validate, but it needs a server side AMW authorize connection
        /// </summary>
        GoogleToken = 4,       

        /// <summary>
        /// Encrypted token and profile, therefor no need to validate, but it needs a server side AMW authorize connection
        /// </summary>
        FacebookToken = 5,

        /// <summary>
        /// Server to Server validation, get a token with this, and use it to authenticate a client later using AMW
        /// </summary>
        ServerToServerSecret = 6,    
       
    }
}
