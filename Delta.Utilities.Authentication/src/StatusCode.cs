using System.Linq;

namespace Delta.Utilities.Authentication
{
    /// <summary>
    /// Backed by byte, so every code must lie between 0 and 255. Client and server compare these
    /// numbers, so existing values must not be renumbered.
    /// </summary>
    public enum StatusCode : byte
    {
        Ok = 0,//Everything was fine

        OperationTimeout = 1,//The operation timed out before the task could be finished. Either too many requests or network error
        ProtocolVersionMismatch = 2,//When the protocol version that the client sent doesn't match the server's protocol
        InternalFailure = 3,//Normally when AMW authorization request time out
        UsernamePasswordWrong = 4,// When the username/password that was sent read out different from what the server expected
        UsernameAlreadyExists = 5,// When trying to create a new account, but the name was already chosen
        InvalidAuthenticationMode = 6,//When the server expected the authentication method mode 

        TokenExpired = 7,//Normally when AMW authorization failed. Ask the client to try again.
        ServerFull = 8,// Normally we should never reach this statuscode, unless there's too much traffic to the server, to the point there are no slots left
        ServerStartingUp = 9,//Try after a few seconds. The server should be loaded, but is still working to get the ressurences in order. 
        /// <summary>
        /// Values 10 to 19 are unassigned. Savegame and ladder codes start at 20.
        /// </summary>
        StoreSavegameFailed = 20,
        StoreLadderFailed = 21,
        AccountdataToNew = 22,//The data received from the requester was more than the current client can handle, upgrade your app.
        Offline = 23,//AMW authorization failed, can't contact AMW because of missing internet connection.
        NativeLoginFailed = 24,//Normally when Google/Facebook couldn't be authorized
        NotValidated = 25,// If you're trying to connect as Username. Check if the account is valid with Validate()
        AlreadyAuthenticated = 26,
        /// <summary>
        /// New general codes must stay below 30, or they fall inside the Google native range.
        /// </summary>
        UserInfoRequired = 27,

        /// <summary>When account creation went wrong in HoS</summary>
        CreateHoSAccountFailed = 23,
        /// <summary>When account handling went wrong in HoS</summary>
        UpdateHoSAccountFailed = 24,

        /// <summary>Everything between and equal to GoogleNativeCodes and GoogleNativeCodesEnd, are exceptions from the native Google Play backend</summary>
        GoogleNativeCodes = 30,
        /// <summary>
        /// The range is inclusive: 30 through 60 covers 31 values, tested as code &gt;=
        /// GoogleNativeCodes and code &lt;= GoogleNativeCodesEnd.
        /// </summary>
        GoogleNativeCodesEnd = 60,

        /// <summary>Everything between and equal to FacebookNativeCodes and FacebookNativeCodesEnd, are exceptions from the native Facebook SDK backend</summary>
        FacebookNativeCodes = 70,
        /// <summary>
        /// 70 through 80 covers 11 values. 61 to 69 belong to neither native range.
        /// </summary>
        FacebookNativeCodesEnd = 80,
}

}
