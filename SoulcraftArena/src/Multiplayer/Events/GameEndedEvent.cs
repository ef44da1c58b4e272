/*
 * Tells clients the match is over. The server creates it with the winning team, which travels as
 * an int. Each client records the winner on the level, switches the game scene to its end state,
 * and clears the HUD stats and both teams' point and kill counters.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.UI.Scenes;
    using SoulcraftArenaServerDatatypes;
    using System.IO;

    /// <summary>
    /// Event, which causes the client to end the game.
    /// </summary>
    public class GameEndedEvent : BaseNetworkEvent
    {
        private UnitTeam winnerTeam;

        public GameEndedEvent()
        {
        }

        public GameEndedEvent(UnitTeam setWinnerTeam)
        {
            winnerTeam = setWinnerTeam;
        }

        /// <summary>
        /// Executes the event.
        /// </summary>
        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }
            // Set before the scene check, so the winner is stored on the level even when the
            // current override scene is not a GameScene.
            Program.RootScene.Level.WinTeam = winnerTeam;

            GameScene gameScene = Program.OverrideScene as GameScene;

            if (gameScene == null)
            {
                return;
            }

            gameScene.ChangeGameState(GameStateType.End);

            // With no HUD the stat reset is skipped, but the team counters below are still
            // cleared.
            if (gameScene.PlayerHud != null)
            {
                gameScene.PlayerHud.ResetPlayerStats();
            }

            gameScene.TeamPointProcessor.BlueTeamPoints = 0;
            gameScene.TeamPointProcessor.RedTeamPoints = 0;

            gameScene.TeamKillsProcessor.BlueTeamKills = 0;
            gameScene.TeamKillsProcessor.RedTeamKills = 0;
        }

        /// <summary>
        /// Writes to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The enum is sent as a four-byte int and cast back in ReadFromStream, so both sides
            // must share the same UnitTeam values.
            writer.Write((int)winnerTeam);
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            winnerTeam = (UnitTeam)reader.ReadInt32();
        }
    }
}
