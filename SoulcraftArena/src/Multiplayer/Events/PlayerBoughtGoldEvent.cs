/*
 * Announces on a client that another player bought account gold. The sending side registers the
 * buyer and stores its network id, and the stream carries only the bought amount after the base
 * data. Execute resolves the buyer from that id and shows a HUD message with a sound.
 */
namespace SoulcraftArena.Multiplayer.Events
{
	using System.IO;

	using Delta.UserInterface.I18n;
	using Delta.Utilities.Datatypes;

	using Entities.Units.Player;

	using Delta.Platforms.MonoDroid;

	using SoulcraftArenaServerDatatypes;

    using UI.Controls;
    using UI.Scenes;

	public class PlayerBoughtGoldEvent : BaseNetworkWithIdEvent
	{
		public PlayerBoughtGoldEvent ()
			: this(0, null)
		{
		}

		/// <summary>
		/// The buyer is registered first so that its network id is valid before it is added; with a
		/// null player the id list stays empty.
		/// </summary>
		public PlayerBoughtGoldEvent (int boughtGold,BasePlayer brainlessPlayerWhoBoughtGameGold)
		{
			BoughtGold = boughtGold;

			if ( brainlessPlayerWhoBoughtGameGold != null )
			{

				MultiplayerSystem.Instance.ObjectManager.Register ( brainlessPlayerWhoBoughtGameGold );
				this.NetworkIdList.Add ( brainlessPlayerWhoBoughtGameGold.NetworkId );

			}
		}

		public int BoughtGold
		{
			get ;
			set ;
		}

		public override void Execute ()
		{
			if ( !MultiplayerSystem.IsClient )
			{
				return;
			}

			var targetPlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer> ( this.NetworkIdList [ 0 ] );

			// The buyer's own client shows no message here; only other clients announce the
			// purchase.
			if (targetPlayer == null || targetPlayer == MultiplayerSystem.Instance.OwnCharacter )
			{
				return;
			}

			GameScene Current = Program.OverrideScene as GameScene;

			if ( Current != null && Current.PlayerHud != null )
			{
				Current.PlayerHud.ActivateTalk ( "", "GoldOrange", Localization.Get ( "msg_game_accountgold", new[] { targetPlayer.Name, this.BoughtGold.ToString () } ), Color.White );
				Engine.Sound.Play ( "GoldAdded" );

				// On Korean setups, the own character's current account gold and the bought amount
				// are passed to the platform SDK call.
				int TmpVar = MultiplayerSystem.Instance.OwnCharacter.AccountGold;
				if ( Setup.IsKorean )
				{
					MonoDroidActivity.Current.UseGoldAvocadoSDK ( "AddGameGold", BasePlayer.TryingToBuyItemName, TmpVar, this.BoughtGold );
				}
			}
		}

		public override void WriteToStream ( BinaryWriter writer ,ReadWriteMode mode)
		{
			base.WriteToStream ( writer ,mode);
			writer.Write ( BoughtGold );
		}

		public override void ReadFromStream ( BinaryReader reader ,ReadWriteMode mode)
		{
			base.ReadFromStream ( reader ,mode);
			BoughtGold = reader.ReadInt32 ();
		}

	}
}
