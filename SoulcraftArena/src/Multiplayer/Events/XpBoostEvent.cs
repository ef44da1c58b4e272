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
    using Tracking;

	/// <summary>
	/// The xp boost event.
	/// </summary>
	public class XpBoostEvent : BaseNetworkWithIdEvent
	{
		/// <summary>
		/// The boost count.
		/// </summary>
		private int boostCount;

		/// <summary>
		/// Initializes a new instance of the <see cref="XpBoostEvent"/> class.
		/// </summary>
		public XpBoostEvent ()
		{
		}

		/// <summary>
		/// Builds the event with a boost count of 0.
		/// </summary>
		public XpBoostEvent ( BasePlayer setPlayer )
		{
			boostCount = 0;

			if ( setPlayer != null )
			{
				MultiplayerSystem.Instance.ObjectManager.Register ( setPlayer );
				NetworkIdList.Add ( setPlayer.NetworkId );
			}
		}

		public XpBoostEvent ( BasePlayer setPlayer,int boostCount )
		{
			this.boostCount = boostCount;

			if ( setPlayer != null )
			{
				MultiplayerSystem.Instance.ObjectManager.Register ( setPlayer );
				NetworkIdList.Add ( setPlayer.NetworkId );
			}
		}

		/// <summary>
		/// The execute.
		/// </summary>
		public override void Execute ()
		{
			BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer> (this.NetworkIdList[0]);

			GameScene scene = Program.OverrideScene as GameScene;

			// Both paths need a game scene as the override scene; otherwise nothing happens.
			if ( scene != null )
			{
				if ( MultiplayerSystem.IsServer )
				{
					BasePlayer player2 = MultiplayerSystem.Instance.GetPlayer ( Client );

					// Only the sender's own player may buy a boost.
					if ( player != player2 )
					{
						return;
					}

					var GameMode = scene.currentLevel.GameMode;

					// The count stays below the table length minus one; with a table of 5, at most
					// 4 boosts can be bought.
					if ( scene.XpBoostCount < GameMode.XPBoostTable.Length - 1 && player.AccountGold >= GameMode.XpBoostGold )
					{
						player.AccountGold -= GameMode.XpBoostGold;
						MultiplayerSystem.Instance.GoldUpdater.AddExpense ( player.NetworkOwnerId, GameMode.XpBoostGold, TrackingMainCategory.IngameCommunityBoost, player.TrackingData, Client );
						scene.XpBoostCount++;
						// The new count goes to everyone, while the gold refresh goes only to the
						// buying client.
						MultiplayerSystem.Instance.EventManager.AddSendEvent ( new XpBoostEvent ( player, scene.XpBoostCount ) );

						MultiplayerSystem.Instance.EventManager.AddSendEvent ( new SetPlayerGoldEvent ( player ), Client );
					}
				}

				else
				{
					// Clients show the count received from the server.
					scene.ShowDebriefingBoost(player, boostCount);
				}
			}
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
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			writer.Write(this.boostCount);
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
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			this.boostCount = reader.ReadInt32();
		}
	}
}
