/*
 * Makes a unit use a named skill on clients, and also on a server whose EventManager has
 * TvModeServer set. The sender registers the unit and sends its id with the skill name. The
 * receiver looks the unit up and calls SkillSystem.UseSkill with that name.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class UseSkillEvent : BaseNetworkWithIdEvent
    {
        private BaseUnit unit;
        private string skillName;

        public UseSkillEvent()
            : this(null, "")
        {
        }

        public UseSkillEvent(BaseUnit setUnit, string setSkillName)
        {
            unit = setUnit;
            skillName = setSkillName;

            if (unit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(unit);
                NetworkIdList.Add(unit.NetworkId);
            }
        }

        public override void Execute()
        {
            // Returns only when this is not a client and TvModeServer is off; a TV-mode server
            // runs the skill just as a client does.
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client && !(MultiplayerSystem.Instance.EventManager.TvModeServer))
            {
                return;
            }

            // The field is replaced with the unit found under the first network id; a missing unit
            // skips the call.
            unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);

            if (unit != null)
            {
                unit.SkillSystem.UseSkill(skillName);
            }
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The unit itself is not written here; Execute finds it from NetworkIdList.
            writer.Write(skillName);
        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            skillName = reader.ReadString();
        }
    }
}
