namespace Delta.Utilities.Authentication
{
    /// <summary>
    /// Code -1 does not exist in this enum! Set SetException.StatusCode accordingly. Constants from 30 to 60 and from 70 and 80 are reserved for platform dependent error codes. 
    /// </summary>
	public enum StatusCode : byte
	{
	    /// <summary>
	    /// Byte-backed, so every code must fit in 0 to 255.
	    /// </summary>
	    Ok = 0,
	    OperationTimeout = 1,
	    ProtocolVersionMismatch = 2,
	    InternalFailure = 3,
	    UsernamePasswordWrong = 4,
	    UsernameAlreadyExists = 5,
	    InvalidAuthenticationMode = 6,
	    TokenExpired = 7,
	    ServerFull = 8,
	    ServerStartingUp = 9,
	    StoreSavegameFailed = 20,
	    StoreLadderFailed = 21,
	    AccountdataToNew = 22,
	    Offline = 23, 
	    NativeLoginFailed = 24, 
	    NotValidated = 25, 
	    AlreadyAuthenticated = 26,
		UserInfoRequired = 27, 
		/// <summary>
		/// Shares 23 with Offline and 24 with NativeLoginFailed, so a received value cannot tell
		/// them apart.
		/// </summary>
		CreateHoSAccountFailed = 23,		// Alias of 23
		UpdateHoSAccountFailed = 24,		// Alias of 24
		/// <summary>
		/// Range markers for platform-specific codes.
		/// </summary>
		GoogleNativeCodes = 30,
		GoogleNativeCodesEnd = 60,
		FacebookNativeCodes = 70,
		FacebookNativeCodesEnd = 80 
	}
}
