/*
 * Carries one player's network id so that clients can find that player and call ResetToLevel on
 * it; an unresolved id is ignored.
 */
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class ResetPlayerToLevelEvent : BaseNetworkWithIdEvent
	{
		public ResetPlayerToLevelEvent() : this(null) { }

		/// <summary>
		/// A null player registers nothing and leaves the id list empty.
		/// </summary>
		public ResetPlayerToLevelEvent(BasePlayer player)
		{
			if (player != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(player);
				NetworkIdList.Add(player.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				var player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

				if (player != null)
				{
					player.ResetToLevel();
				}
			}
		}
	}
}
