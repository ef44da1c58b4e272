namespace Delta.Utilities.Friends
{
	/// <summary>How a user in the friend list stands to the player, as the friend server sends it.</summary>
	public enum FriendState : byte
	{
		Friend,
		FriendRequestSent,
		FriendRequestReceived,
		AddPending,
		RemovePending,
		/// <summary>The player's own entry (FriendManager.OwnInfo).</summary>
		Self,

		PendingOutgoing = FriendRequestSent,
		RequestPending = FriendRequestSent,
		RequestReceived = FriendRequestReceived
	}
}
