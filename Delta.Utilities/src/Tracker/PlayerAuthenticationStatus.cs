using Delta.Utilities.Authentication;

namespace Delta.Utilities.Tracker
{
	/// <summary>Outcome of a login as stored in NetworkErrorData.StatusCode, so the values are the matching StatusCode ones.</summary>
	public enum PlayerAuthenticationStatus
	{
		Success = (int)StatusCode.Ok,
		Login_Failed_Because_Invalid_Input = (int)StatusCode.UsernamePasswordWrong,
		Offline = (int)StatusCode.Offline,
		Native_Login_Failed = (int)StatusCode.NativeLoginFailed
	}
}
