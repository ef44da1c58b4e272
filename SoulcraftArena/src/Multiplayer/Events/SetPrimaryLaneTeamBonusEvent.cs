/*
 * Sets one team's primary-lane bonus count in the current game mode on clients. The team and the
 * count travel as two ints.
 */
#region Using Directives

using System;
using System.IO;

using SoulcraftArena.Entities.Units;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class SetPrimaryLaneTeamBonusEvent : BaseNetworkEvent
    {        
        private UnitTeam team;
        private int count;

        /// <summary>
        /// Leaves team and count at their defaults until ReadFromStream fills them.
        /// </summary>
        public SetPrimaryLaneTeamBonusEvent()
        {
        }

        public SetPrimaryLaneTeamBonusEvent(UnitTeam setTeam, int setCount)
        {
            this.team = setTeam;
            this.count = setCount;
        }

        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient || Program.RootScene.Level == null || Program.RootScene.Level.GameMode == null)
            {
                return;
            }

            // The array is created lazily with one slot per name declared in UnitTeam, so any team
            // value inside the enum has a slot.
            if (Program.RootScene.Level.GameMode.PrimaryLaneTeamBonusCount == null)
            {
                Program.RootScene.Level.GameMode.PrimaryLaneTeamBonusCount = new int[Enum.GetNames(typeof(UnitTeam)).Length];
            }

            int teamIndex = (int)team;
            // The team is cast from an int read off the stream, so a value outside the array's
            // range is dropped instead of throwing.
            if (teamIndex < 0 || teamIndex >= Program.RootScene.Level.GameMode.PrimaryLaneTeamBonusCount.Length)
            {
                return;
            }

            Program.RootScene.Level.GameMode.PrimaryLaneTeamBonusCount[teamIndex] = count;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Field order must match ReadFromStream: team first, then count.
            writer.Write((int)team);
            writer.Write(count);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            team = (UnitTeam)reader.ReadInt32();
            count = reader.ReadInt32();
        }
    }
}
