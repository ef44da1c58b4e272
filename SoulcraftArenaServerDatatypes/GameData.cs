namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// Where a game server runs: the address a server listens on or a client connects to.
	/// </summary>
	public class GameData
	{
		public int ProtocolVersion { get; private set; }

		public string RemoteAddress { get; private set; }

		public int RemotePort { get; private set; }

		/// <summary>Local IP of a TV mode server, 0 if there is none.</summary>
		public int TvModeServerLocalIp { get; private set; }

		public GameData(int protocolVersion, string remoteAddress, int remotePort, int tvModeServerLocalIp)
		{
			ProtocolVersion = protocolVersion;
			RemoteAddress = remoteAddress;
			RemotePort = remotePort;
			TvModeServerLocalIp = tvModeServerLocalIp;
		}
	}
}
