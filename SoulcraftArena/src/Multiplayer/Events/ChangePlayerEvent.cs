using System.IO;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.UI.Scenes;
using Delta.Engine;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers;
using SoulcraftArena.Helpers;
using Delta.Engine.Scene;
using Delta.Utilities.Datatypes;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Engine;
namespace SoulcraftArena.Multiplayer.Events
{
	/// <summary>
	/// Event used to change the playable player to a new player.
	/// </summary>
	public class ChangePlayerEvent : BaseNetworkWithIdEvent
	{
		BasePlayer changedPlayer;
		byte[] playerDataBytes;

		/// <summary>
		/// Initializes a new instance of the <see cref="SoulcraftArena.Multiplayer.Events.ChangePlayerEvent"/> class.
		/// </summary>
		public ChangePlayerEvent()
			: this(null)
		{
		}
		
		public ChangePlayerEvent(BasePlayer setChangedPlayer)
		{
			changedPlayer = setChangedPlayer;

			if (changedPlayer != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(changedPlayer);
				NetworkIdList.Add(changedPlayer.NetworkId);

				if (changedPlayer.AlternativePlayer != null)
				{
					MultiplayerSystem.Instance.ObjectManager.Register(changedPlayer.AlternativePlayer);
					NetworkIdList.Add(changedPlayer.AlternativePlayer.NetworkId);
				}
			}
		}

		/// <summary>
		/// Writes the matching data to the <see cref="BinaryWriter"/> stream.
		/// </summary>
		/// <param name="writer">
		/// A <see cref="BinaryWriter"/> stream.
		/// </param>
		/// <param name="mode">
		/// A <see cref="ReadWriteMode"/>, either send or initialisize.
		/// Send is for network object updates.
		/// Initialize should only transmit data which does not change after the intial transmission,
		/// because of message fraggmentation, which can mess up the initial transmission order.
		/// </param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			//write player stream length
			using (MemoryStream playerStream = new MemoryStream())
			{
				BinaryWriter playerWriter = new BinaryWriter(playerStream);
				changedPlayer.WriteToStream(playerWriter, ReadWriteMode.Initialize);
				playerWriter.Write(changedPlayer.AlternativePlayer != null);
				if (changedPlayer.AlternativePlayer != null)
				{
					ObjectHelper.WriteToStream(playerWriter, ReadWriteMode.Initialize, changedPlayer.AlternativePlayer);
				}
				byte[] bytes = playerStream.ToArray();
				
				writer.Write(bytes.Length);
				writer.Write(bytes);
			}
		}
		
		/// <summary>
		/// Reads the matching data from the <see cref="BinaryReader"/> stream.
		/// </summary>
		/// <param name="reader">
		/// A <see cref="BinaryReader"/> stream.
		/// </param>
		/// <param name="mode">
		/// A <see cref="ReadWriteMode"/>, either send or initialisize.
		/// Send is for network object updates.
		/// Initialize should only transmit data which does not change after the intial transmission,
		/// because of message fraggmentation, which can mess up the initial transmission order.
		/// </param>
		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			
			int playerDataLength = reader.ReadInt32();
			if (playerDataLength < 0 ||
				(reader.BaseStream.CanSeek && playerDataLength > reader.BaseStream.Length - reader.BaseStream.Position))
			{
				throw new InvalidDataException("Invalid player data length: " + playerDataLength);
			}
			playerDataBytes = reader.ReadBytes(playerDataLength);
		}

		/// <summary>
		/// Called when the data is ready and should be used by the receiver client.
		/// </summary>
		public override void Execute()
		{
			if (!MultiplayerSystem.IsClient)
			{
				return;
			}

			var player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
			if (player == null)
			{
				return;
			}

			player.IsVisible = true;

			using (MemoryStream playerStream = new MemoryStream(playerDataBytes))
			{
				BinaryReader playerReader = new BinaryReader(playerStream);
				player.ReadFromStream(playerReader, ReadWriteMode.Initialize);
				if (playerReader.ReadBoolean())
				{
					player.AlternativePlayer = ObjectHelper.ReadFromStream<BasePlayer>(playerReader, ReadWriteMode.Initialize);
				}
			}
			
			if (NetworkIdList.Count > 1)
			{
				player.AlternativePlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[1]);
				Program.RootScene.Level.Add(player.AlternativePlayer);
			}

			player.LoadResources();

			//while at game scene, preload all resources in the background
			if (false == Setup.PreloadAllAtStart && MultiplayerSystem.IsClientOrSingle)
			{
				LowLevelPreloadData preloadData = new LowLevelPreloadData();
				player.GetPreloadData(preloadData);
				if (player.AlternativePlayer != null)
				{
					player.AlternativePlayer.GetPreloadData(preloadData);
				}

				var preloader = new LowLevelPreloader(preloadData);
				preloader.PreloadAll();
			}

			player.WaitingForHeroSelection = false;
			player.PlayerReady = true;
			
			if (Program.RootScene.Strangers != null)
			{
				Program.RootScene.Strangers.AddPlayer(player);
			}
			
			var gameScene = Program.OverrideScene as GameScene;
			if (gameScene != null && gameScene.PlayerHud != null)
			{
				Color color = Color.White;
				switch (player.Team)
				{
				case UnitTeam.Team0:
					color = ColorHelper.Team0Color;
					break;
				
				case UnitTeam.Team1:
					color = ColorHelper.Team1Color;
					break;
				}
				
				gameScene.PlayerHud.ActivateTalk(string.Empty, player.CharacterData.HeroData.TileMaterialName,
					                                 Localization.Get("msg_game_player_joined", new string[] { player.Name }), color);
			}
		}
	}
}
