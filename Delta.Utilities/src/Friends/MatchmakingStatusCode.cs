using Delta.Utilities.Authentication;

namespace Delta.Utilities.Friends
{
	/// <summary>Status codes of a matchmaking answer that the play lobby reacts to.</summary>
	public enum MatchmakingStatusCode
	{
		GAME_FOUND = (int)StatusCode.Ok,
		GAME_STARTING = (int)StatusCode.ServerStartingUp,
		GAMEMODE_WILL_BE_AVAILABLE_SOON = 10
	}
}
