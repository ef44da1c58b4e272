namespace Delta.Utilities.Friends
{
	/// <summary>Message ids between FriendClient and the friend server; each request is answered by the id after it. Connect (0) is ClientData's connect message.</summary>
	public enum FriendMessages : byte
	{
		Connect,
		AuthenticationResult,
		GetFriends,
		GetFriendsResult,
		AddFriend,
		AddFriendResult,
		AddFriendByName,
		AddFriendByNameResult,
		RemoveFriend,
		RemoveFriendResult,
		UpdateUserInfo,
		UpdateUserInfoResult
	}
}
