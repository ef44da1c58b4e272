/*
 * Sends a player's learned flags and levels for five skill slots to clients, along with skill
 * points and the last level-up index. Off the client, the constructor copies flags and levels from
 * SkillSystem.Skills. The stream carries five bool/int pairs followed by the three scalars.
 * Execute on a client writes the values back onto each ActiveSkill whose Type is below five and
 * clears WaitForServerBuySkill. For the own character with auto-upgrade on and a new skill, it
 * also plays a sound and shows the auto-buy message.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Engine;
using SoulcraftArena.Skills;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class SetPlayerSkillsEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Indexed by skill slot; both arrays are given five entries by the constructor.
        /// </summary>
        public bool[] Learned { get; set; }
        public int[] SkillLevel { get; set; }

        public int SkillPoints { get; set; }

        public bool NewSkill { get; set; }
        public int LastSkillLevelUpIndex { get; set; }

        public SetPlayerSkillsEvent()
            : this(null, 0, 0, false)
        {
        }

        public SetPlayerSkillsEvent(BasePlayer targetPlayer, int setSkillPoints, int setLastSkillLevelUpIndex, bool setNewSkill)
        {
            // The stream format rests on these lengths, since both WriteToStream and
            // ReadFromStream loop over Learned.Length, so both ends must keep five.
            Learned = new bool[5];
            SkillLevel = new int[5];

            SkillPoints = setSkillPoints;
            LastSkillLevelUpIndex = setLastSkillLevelUpIndex;
            NewSkill = setNewSkill;

            if (targetPlayer != null)
            {
                // When built on a client, the arrays stay all false and zero.
                if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
                {
                    for (int i = 0; i < Learned.Length; i++)
                    {
                        // A null entry in Skills leaves that slot false with level 0.
                        if (targetPlayer.SkillSystem.Skills[i] != null)
                        {
                            Learned[i] = targetPlayer.SkillSystem.Skills[i].Learned;
                            SkillLevel[i] = targetPlayer.SkillSystem.Skills[i].SkillLevel;
                        }
                    }
                }

                MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);
                NetworkIdList.Add(targetPlayer.NetworkId);
            }
        }

        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
            if (player == null)
            {
                return;
            }

            player.WaitForServerBuySkill = false;
            // Compared as object references, so only the very instance held as OwnCharacter
            // counts.
            if ((object)MultiplayerSystem.Instance.OwnCharacter == (object)player && Setup.AutoUpgradeSkills && NewSkill)
            {
                Sound.Play("equip");
                player.ShowAutoBuySkillMessage(LastSkillLevelUpIndex);
            }

            // The skill's Type cast to int picks the slot: a Type of 2 takes Learned[2] and
            // SkillLevel[2], while a Type of 5 or more is skipped.
            foreach (ActiveSkill skill in player.SkillSystem.SkillList.Values)
            {
                if ((int)skill.Type < Learned.Length)
                {
                    skill.Learned = Learned[(int)skill.Type];
                    skill.SkillLevel = SkillLevel[(int)skill.Type];
                }
            }

            player.LastSkillLevelUpIndex = LastSkillLevelUpIndex;
            player.SkillPoints = SkillPoints;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Each slot is written as a bool then an int, followed by SkillPoints,
            // LastSkillLevelUpIndex and NewSkill; ReadFromStream reads in the same order.
            for (int i = 0; i < Learned.Length; i++)
            {
                writer.Write(Learned[i]);
                writer.Write(SkillLevel[i]);
            }

            writer.Write(SkillPoints);
            writer.Write(LastSkillLevelUpIndex);
            writer.Write(NewSkill);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // Reads into the arrays made by the constructor, so the receiver also has five-entry
            // arrays to fill.
            for (int i = 0; i < Learned.Length; i++)
            {
                Learned[i] = reader.ReadBoolean();
                SkillLevel[i] = reader.ReadInt32();
            }

            SkillPoints = reader.ReadInt32();
            LastSkillLevelUpIndex = reader.ReadInt32();
            NewSkill = reader.ReadBoolean();
        }
    }
}
