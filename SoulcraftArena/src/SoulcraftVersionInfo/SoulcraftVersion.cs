using System;

namespace SoulcraftVersionInfo
{
	/// <summary>
	/// Version of the game: shown to the player, and the protocol version that clients and servers
	/// must share. Ad-free state comes from the checker the game sets at start.
	/// </summary>
	public static class SoulcraftVersion
	{
		/// <summary>Clients and servers of other protocol versions refuse each other.</summary>
		public const int ProtocolVersion = 1;

		public static readonly Version CurrentVersion = new Version(1, 0, 0);

		public static IAdFree AdFreeCheckerInstance { get; set; }

		/// <summary>What the checker answers; without a checker the game is not ad-free.</summary>
		public static bool IsAdFree
		{
			get
			{
				return AdFreeCheckerInstance != null && AdFreeCheckerInstance.IsAdFree;
			}
		}
	}
}
