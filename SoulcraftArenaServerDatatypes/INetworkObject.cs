namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// Network data with an identity that is kept in sync between server and clients.
	/// </summary>
	public interface INetworkObject : INetworkData
	{
		/// <summary>Id shared by server and clients, below 0 while none is assigned.</summary>
		int NetworkId { get; set; }

		SyncMode Sync { get; set; }

		/// <summary>True if the object has changes to send.</summary>
		bool WantSync { get; set; }

		bool IsNetRelevantForPlayer(int playerNumber);
	}
}
