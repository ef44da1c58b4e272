/*
 * Announces a joining player by name over the network. The name is written after the base event
 * fields and read back in the same order. On clients, Execute shows a joining message in the
 * current game scene, and it does nothing elsewhere.
 */
using System;
using System.IO;
using SoulcraftArenaServerDatatypes;
using Delta.Rendering.Effects;
using SoulcraftArena.Authentication;
using SoulcraftArena.Effects;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.UI.Scenes;
using Delta.Engine;

namespace SoulcraftArena.Multiplayer.Events
{
    public class NewPlayerMessageEvent : BaseNetworkEvent
    {
        /// <summary>
        /// Null after the parameterless constructor until ReadFromStream fills it;
        /// BinaryWriter.Write(string) throws on null, so it must be set before writing.
        /// </summary>
        private string playerName;

        public NewPlayerMessageEvent()
            : this(null)
        {
        }

        public NewPlayerMessageEvent(string setPlayerName)
        {
            playerName = setPlayerName;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Must stay in the same position as the ReadString call in ReadFromStream.
            writer.Write(playerName);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            playerName = reader.ReadString();
        }

        public override void Execute()
        {
            // Only clients show the announcement.
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            var gameScene = Program.OverrideScene as GameScene;
            if (gameScene != null)
            {
                // The name is upper-cased with invariant culture; for example, "ana" gives "PLAYER
                // ANA IS JOINING".
                var miep = StandardEffects.FastEffect("PLAYER " + playerName.ToUpperInvariant() + " IS JOINING");

                gameScene.ShowMessageInCurrentLevel(miep);
            }
        }
    }
}
