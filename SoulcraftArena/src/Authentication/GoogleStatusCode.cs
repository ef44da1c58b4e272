/*
 * Enumerates Google result status codes, each stored in one byte.
 */
namespace SoulcraftArena.Authentication
{
    /// <summary>
    /// Values are numbered implicitly from Unknown = 0, which is also the default, to
    /// UnexpectedError = 26, so inserting a member renumbers all later ones.
    /// </summary>
    public enum GoogleStatusCode : byte
    {
        Unknown,
        Canceled,
        DateInvalid,
        DeveloperError,
        DriveExternalStorageRequired,
        InternalError,
        Interrupted,
        InvalidAccount,
        LicenseCheckFailed,
        NetworkError,
        ResolutionRequired,
        ServiceDisabled,
        ServiceInvalid,
        ServiceMissing,
        ServiceVersionUpdateRequired,
        SignInRequired,
        Success,
        Timeout,
        ResultAppMisconfigured,
        ResultLeftRoom,
        ResultLicenseFailed,
        ResultNetworkFailure,
        ResultReconnectRequired,
        ResultSendRequestFailed,
        ResultSignInFailed,
        UserNotGrantedAccess,
        UnexpectedError
    }
}
