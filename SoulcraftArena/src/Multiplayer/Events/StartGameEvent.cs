/*
 * Carries the score and game state from the server to a client that has finished loading, then
 * switches that client into running play. WriteToStream and ReadFromStream skip the base class and
 * use a fixed layout: blue points, red points, state id, then elapsed time. The client marks the
 * game as started and stops pinging. It turns on client buffering with a size of 1, freezes
 * tick-to-render advance and restores both team scores. For the End and Result states only, it
 * also restores the elapsed time and switches to that state.
 */
using System.IO;
using Delta.Engine;
using SoulcraftArena.Helpers;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    ///     Event for starting a game after loading a level.
    /// </summary>
    public class StartGameEvent : BaseNetworkEvent
    {
        private int blueTeamPoints = 0;
        private int redTeamPoints = 0;
        private GameStateType currentGameStateType;
        private float elapseStatedDuration = 0.0f;

        public StartGameEvent()
        {
            IsLoadingEvent = true;
        }

        public override void Execute()
        {
            // Only non-server sides apply the event, and only when the override scene is a
            // GameScene.
            if (!MultiplayerSystem.IsServer)
            {
                GameScene gameScene = Program.OverrideScene as GameScene;
                if (gameScene != null)
                {
                    // The started flag is set only when the client already knows at least one
                    // player.
                    if (MultiplayerSystem.IsClient && Program.RootScene.Players.Count > 0)
                        gameScene.GameHasStarted = true;

                    // stop pinging
                    NetworkHelper.PingPending = false;
                    MultiplayerSystem.Instance.UseClientBuffering = true;
                    MultiplayerSystem.Instance.WaitForBufferFill = true;
                    MultiplayerSystem.Instance.CurrentBufferSize = 1;

                    Time.TickToRenderAdvanceFreezed = true;

                    // update team points
                    gameScene.TeamPointProcessor.BlueTeamPoints = blueTeamPoints;
                    gameScene.TeamPointProcessor.RedTeamPoints = redTeamPoints;
                    var gameState = gameScene.GetGameState(currentGameStateType);
                    // For states other than End and Result, the scores are still restored but the
                    // current game state is left unchanged.
                    if (currentGameStateType == GameStateType.End ||
                        currentGameStateType == GameStateType.Result)
                    {
                        // update states durations
                        gameState.ElapsedDuration = elapseStatedDuration;
                        gameScene.ChangeGameState(gameState.Id);
                    }
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // write scores and game state
            GameScene gameScene = (GameScene) Program.OverrideScene;
            writer.Write(gameScene.TeamPointProcessor.BlueTeamPoints);
            writer.Write(gameScene.TeamPointProcessor.RedTeamPoints);
            var gameState = gameScene.GetGameState(gameScene.CurrentGameStateType);
            // The state is written as an int and cast back to GameStateType on read.
            writer.Write((int) gameState.Id);
            writer.Write(gameState.ElapsedDuration);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            blueTeamPoints = reader.ReadInt32();
            redTeamPoints = reader.ReadInt32();
            currentGameStateType = (GameStateType) reader.ReadInt32();
            elapseStatedDuration = reader.ReadSingle();
        }
    }
}
