/*
 * Base for distributors, which turn a distribution item into a DistributionObject by mapping its
 * source and destination units to endpoints through the subclass's GetDistributionUnit. It also
 * owns a DistributionState holding per-unit and per-team experience, soul and gold totals. AddUnit
 * and RemoveUnit keep those totals keyed by unit, and the state is serialized for multiplayer sync
 * through INetworkData. WriteToStream and ReadFromStream must stay in lockstep, since the reader
 * consumes exactly the field sequence the writer emits. The game-mode constructor creates the
 * memory and state objects that the other methods use.
 */
using System.IO;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Level.Distribution
{
    public abstract class BaseDistributor : INetworkData
    {
        #region Protected Fields

        /// <summary>
        /// Created by the game-mode constructor and cleared in Reset.
        /// </summary>
        protected DistributionMemory distributionMemory;

        #endregion

        #region Properties

        public DistributionState DistributionState { get; set; }

        #endregion

        #region Public Constructors

        public BaseDistributor()
        {
        }

        /// <summary>
        /// Passes the game mode on to DistributionState, whose level lookups read the mode's XP
        /// table.
        /// </summary>
        public BaseDistributor(BaseGameMode gameMode)
        {
            distributionMemory = new DistributionMemory();
            DistributionState = new DistributionState(gameMode);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the remembered objects and zeroes all unit and team totals; assumes both objects
        /// were created by the game-mode constructor.
        /// </summary>
        public virtual void Reset()
        {
            distributionMemory.Reset();
            DistributionState.Reset();
        }

        public virtual DistributionObject Distribute(BaseDistributionItem distributionItem)
        {
            // Source and destination are each resolved through the subclass mapping, and the item
            // itself is carried unchanged into the result.
            return new DistributionObject(GetDistributionUnit(distributionItem.SourceUnit),
                GetDistributionUnit(distributionItem.DestUnit), distributionItem);
        }

        public virtual void AddUnit(BaseUnit unit)
        {
            // Adding is idempotent: a unit already present keeps its totals, and a new unit starts
            // at 0 in all three maps.
            if (!DistributionState.UnitExpList.ContainsKey(unit))
                DistributionState.UnitExpList.Add(unit, 0);

            if (!DistributionState.UnitSoulList.ContainsKey(unit))
                DistributionState.UnitSoulList.Add(unit, 0);

            if (!DistributionState.UnitGoldList.ContainsKey(unit))
                DistributionState.UnitGoldList.Add(unit, 0);
        }

        public virtual void RemoveUnit(BaseUnit unit)
        {
            // Removing a unit that is not present leaves that map unchanged.
            if (DistributionState.UnitExpList.ContainsKey(unit))
                DistributionState.UnitExpList.Remove(unit);

            if (DistributionState.UnitSoulList.ContainsKey(unit))
                DistributionState.UnitSoulList.Remove(unit);

            if (DistributionState.UnitGoldList.ContainsKey(unit))
                DistributionState.UnitGoldList.Remove(unit);
        }

        /// <summary>
        /// The order here (exp, soul, gold, then team pairs for Team0 and Team1) must match
        /// ReadFromStream exactly.
        /// </summary>
        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Each map is written as its entry count followed by NetworkId and value pairs, so a
            // map of 2 units takes a count plus 4 further writes.
            writer.Write(DistributionState.UnitExpList.Count);
            foreach (BaseUnit unit in DistributionState.UnitExpList.Keys)
            {
                writer.Write(unit.NetworkId);
                writer.Write(DistributionState.UnitExpList[unit]);
            }

            writer.Write(DistributionState.UnitSoulList.Count);
            foreach (BaseUnit unit in DistributionState.UnitSoulList.Keys)
            {
                writer.Write(unit.NetworkId);
                writer.Write(DistributionState.UnitSoulList[unit]);
            }

            writer.Write(DistributionState.UnitGoldList.Count);
            foreach (BaseUnit unit in DistributionState.UnitGoldList.Keys)
            {
                writer.Write(unit.NetworkId);
                writer.Write(DistributionState.UnitGoldList[unit]);
            }

            // Only the Team0 and Team1 slots are sent, so any other team slot keeps its local
            // value on the receiving side.
            writer.Write(DistributionState.TeamExp[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamExp[(int)UnitTeam.Team1]);

            writer.Write(DistributionState.TeamSoul[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamSoul[(int)UnitTeam.Team1]);

            writer.Write(DistributionState.TeamGold[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamGold[(int)UnitTeam.Team1]);
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // Clearing first means units missing from the incoming data lose their entries instead
            // of keeping stale totals.
            DistributionState.UnitExpList.Clear();
            DistributionState.UnitSoulList.Clear();
            DistributionState.UnitGoldList.Clear();

            // Reads follow the writer's order: a count, then id and value pairs, for experience,
            // soul and gold in turn.
            int listCount = reader.ReadInt32();
            for (int i = 0; i < listCount; i++)
            {
                int id = reader.ReadInt32();
                int value = reader.ReadInt32();

                // An id with no matching local unit is skipped, but its value has already been
                // read, so the stream stays aligned. A repeated id overwrites the earlier value
                // instead of throwing.
                var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(id);
                if (unit != null)
                    DistributionState.UnitExpList[unit] = value;
            }

            listCount = reader.ReadInt32();
            for (int i = 0; i < listCount; i++)
            {
                int id = reader.ReadInt32();
                int value = reader.ReadInt32();

                var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(id);
                if (unit != null)
                    DistributionState.UnitSoulList[unit] = value;
            }

            listCount = reader.ReadInt32();
            for (int i = 0; i < listCount; i++)
            {
                int id = reader.ReadInt32();
                int value = reader.ReadInt32();

                var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(id);
                if (unit != null)
                    DistributionState.UnitGoldList[unit] = value;
            }

            DistributionState.TeamExp[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamExp[(int)UnitTeam.Team1] = reader.ReadInt32();

            DistributionState.TeamSoul[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamSoul[(int)UnitTeam.Team1] = reader.ReadInt32();

            DistributionState.TeamGold[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamGold[(int)UnitTeam.Team1] = reader.ReadInt32();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Subclasses map a unit to the endpoint used on either side of a DistributionObject.
        /// </summary>
        protected abstract BaseDistributionUnit GetDistributionUnit(BaseUnit unit);

        #endregion
    }
}
