/*
 * Carries an effect name to clients or single-player games. With a loaded level, every player in
 * the root scene gets a new EffectBuff of that name and is its own caster.
 */
#region Using Directives

using System.IO;

using Delta.Utilities.Datatypes;

using SoulcraftArenaServerDatatypes;

using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.UI.Scenes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class ShowEffectOnPlayersEvent : BaseNetworkEvent
    {
        private string effectName;

        public ShowEffectOnPlayersEvent()
            : this("")
        {
        }

        public ShowEffectOnPlayersEvent(string setEffectName)
        {
            effectName = setEffectName;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Written in BinaryWriter's length-prefixed string form, matched by ReadString on
            // read.
            writer.Write(effectName);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            effectName = reader.ReadString();   
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClientOrSingle)
            {
                if (Program.RootScene.Level != null)
                {
                    // Each player gets its own EffectBuff instance, with that player set as the
                    // caster before activation.
                    foreach (BasePlayer player in Program.RootScene.Players)
                    {
                        EffectBuff effectBuff = new EffectBuff(effectName, "", 10.0f, 0.0f);
                        effectBuff.Caster = player;
                        effectBuff.Activate(player);
                    }   
                }
            }
        }
    }
}
