/*
 * Syncs a player's account gold and used gold from server to client. The constructor reads both
 * values from the player only outside client mode, then registers the player for its network id.
 * The stream carries the two integers after the base data. On the client, Execute compares the
 * incoming account gold with the local value before overwriting both.
 */
namespace SoulcraftArena.Multiplayer.Events
{
	using System.IO;

	using Delta.Rendering;
	using Delta.UserInterface.I18n;
	using Delta.Utilities.Datatypes;

	using Entities.Units.Player;

	using SoulcraftArenaServerDatatypes;

    using UI.Controls;
    using UI.Scenes;

	/// <summary>
	/// The set player gold event.
	/// </summary>
	public class SetPlayerGoldEvent : BaseNetworkWithIdEvent
	{
		public int AccountGold
		{
			get;
			set;
		}

		public int UsedGold
		{
			get;
			set;
		}

		public SetPlayerGoldEvent ()
			: this(null)
		{
		}

		public SetPlayerGoldEvent (BasePlayer targetPlayer)
		{
			// In client mode the gold properties stay at their default of zero.
			if ( targetPlayer != null && MultiplayerSystem.Instance.Mode != MultiplayerMode.Client )
			{
				AccountGold = targetPlayer.AccountGold;
				UsedGold = targetPlayer.UsedGold;
			}
			if ( targetPlayer != null )
			{
				MultiplayerSystem.Instance.ObjectManager.Register ( targetPlayer );
				this.NetworkIdList.Add ( targetPlayer.NetworkId );
			}
		}

		/// <summary>
		/// The execute.
		/// </summary>
		public override void Execute ()
		{
			if ( !MultiplayerSystem.IsClient )
			{
				return;
			}

			BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer> ( this.NetworkIdList[0] );
			if ( player == null )
			{
				return;
			}
		    if ( player.AccountGold != this.AccountGold )
		    {
				GameScene Current = Program.OverrideScene as GameScene;
				if ( Current != null && Current.PlayerHud != null )
				{
					// Fires only when the local value exceeds the incoming one; with 500 stored
					// and 300 received, the message shows 200.
					if ( player.AccountGold - this.AccountGold > 0 )
					{
						Current.PlayerHud.ActivateTalk ( "", "GoldOrange", Localization.Get ( "msg_game_accountgoldyou", new[] { ( player.AccountGold - AccountGold ).ToString () } ), Color.White );
						Engine.Sound.Play ( "GoldAdded" );
					}
				}

				
		    }

		    // Runs after the comparison above, which needs the old local value, and runs whatever
		    // scene is shown.
		    player.AccountGold = AccountGold;
			player.UsedGold = UsedGold;
		}

		/// <summary>
		/// The write to stream.
		/// </summary>
		/// <param name="writer">
		/// The writer.
		/// </param>
		/// <param name="mode">
		/// The mode.
		/// </param>
		public override void WriteToStream ( BinaryWriter writer ,ReadWriteMode mode)
		{
			base.WriteToStream ( writer ,mode);
			// The order of these writes must match the reads in ReadFromStream.
			writer.Write ( AccountGold );
			writer.Write ( UsedGold );
		}

		/// <summary>
		/// The read from stream.
		/// </summary>
		/// <param name="reader">
		/// The reader.
		/// </param>
		/// <param name="mode">
		/// The mode.
		/// </param>
		public override void ReadFromStream ( BinaryReader reader ,ReadWriteMode mode)
		{
			base.ReadFromStream ( reader ,mode);
			AccountGold = reader.ReadInt32 ();
			UsedGold = reader.ReadInt32 ();
		}
	}
}
