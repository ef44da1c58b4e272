namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Kinds of heartbeat (ClientData.SendHeartbeat): Session keeps the logged in session alive.</summary>
	public enum HeartbeatTypes : byte
	{
		Session
	}
}
