/*
 * Splits soul, experience and gold awards between the two teams and keeps running totals in
 * DistributionState. Distribute takes the base result and drops items whose source and destination
 * kinds do not qualify. It scales player-on-player awards by the teams' relative progress, then
 * adds each amount to a team total and to every tracked unit of that team. AddUnit starts a new
 * unit at its team's current totals. WriteToStream and ReadFromStream carry the tracked unit ids
 * and the six team totals, and the reader rebuilds each unit's values from its team's totals.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Level.Distribution
{
    public class InfinityDistributor : BaseDistributor
    {
        public InfinityDistributor() : base(null) { }

        public InfinityDistributor(BaseGameMode gameMode) : base(gameMode) { }

        public override DistributionObject Distribute(BaseDistributionItem distributionItem)
        {
            // The base call fills Source, Destination and Item. Every early return below hands
            // that object back without recording it in distributionMemory.
            var o = base.Distribute(distributionItem);

            var source = o.Source as InfinityDistributionUnit;
            var dest = o.Destination as InfinityDistributionUnit;
            if (dest == null)
            {
                Log.Info(LogCategory.Multiplayer, 3, ("InfinityDistributor: Trying to distribute an item to a null destination."));
                return o;
            }

            // The level and game mode come from the item's DestUnit, and without a level nothing
            // is awarded.
            var unitSource = distributionItem.DestUnit;
            if (unitSource.ParentLevel == null)
            {
                return o;
            }

            var gameMode = unitSource.ParentLevel.GameMode;

            var soulAmount = 0f;
            var expAmount = 0f;
            var goldAmount = 0f;

            var soulItem = o.Item as SoulDistributionItem;
            if (soulItem != null)
            {
                // Soul passes when the destination is a player or the source is a tower.
                if (dest.UnitType != UnitType.Player && source.UnitType != UnitType.Tower)
                {
                    return o;
                }

                soulAmount = soulItem.Amount;
            }

            var xpItem = o.Item as ExperienceDistributionItem;
            if (xpItem != null)
            {
                // Experience passes when the source is a tower or
                // AnyAlliedPlayersInDistributionRange holds for the item's DestUnit.
                if (source.UnitType != UnitType.Tower && !AnyAlliedPlayersInDistributionRange(unitSource))
                {
                    return o;
                }

                expAmount = xpItem.Amount;
            }

            var goldItem = o.Item as GoldDistributionItem;
            if (goldItem != null)
            {
                if (dest.UnitType != UnitType.Player)
                {
                    return o;
                }

                goldAmount = goldItem.Amount;
            }

            if (source != null && source.UnitType == UnitType.Player && dest.UnitType == UnitType.Player)
            {

                // Team totals of zero or less count as 1, so the ratios below never divide by
                // zero.
                var sourceTeamXp = DistributionState.TeamExp[(int)source.Team] > 0 ? DistributionState.TeamExp[(int)source.Team] : 1f;
                var destTeamXp = DistributionState.TeamExp[(int)dest.Team] > 0 ? DistributionState.TeamExp[(int)dest.Team] : 1f;

                var sourceTeamSoul = DistributionState.TeamSoul[(int)source.Team] > 0 ? DistributionState.TeamSoul[(int)source.Team] : 1f;
                var destTeamSoul = DistributionState.TeamSoul[(int)dest.Team] > 0 ? DistributionState.TeamSoul[(int)dest.Team] : 1f;

                var sourceLevel = DistributionState.GetLevel(sourceTeamXp);
                var destLevel = DistributionState.GetLevel(destTeamXp);

                // The higher of the two team levels picks the entry of RelativeTeamFactorTable at
                // index level - 1, so GetLevel must return at least 1 here.
                var largerLevel = Math.Max(sourceLevel, destLevel);

                // "balance magic"
                var relativeMin = gameMode.RelativeTeamFactorTable[largerLevel - 1];

                var expRelation = sourceTeamXp / destTeamXp;
                // Each ratio is clamped to [relativeMin, 2 - relativeMin]. With relativeMin 0.5, a
                // source team at 3000 xp against 1000 gives 3.0, clamped to 1.5, so 100 xp becomes
                // 150. The reverse case gives 0.33, raised to 0.5.
                expRelation = expRelation < relativeMin ? relativeMin : (expRelation > (2.0f - relativeMin) ? (2.0f - relativeMin) : expRelation);

                var soulRelation = sourceTeamSoul / destTeamSoul;
                soulRelation = soulRelation < relativeMin ? relativeMin : (soulRelation > (2.0f - relativeMin) ? (2.0f - relativeMin) : soulRelation);

                expAmount *= expRelation;
                soulAmount *= soulRelation;

                Log.Info(LogCategory.Gameplay, 5, "soulAmount: " + soulAmount.ToString("0") + " soulRelation: " + soulRelation.ToString("0.00"));
            }

            // give bonus resources to team members
            var aggroEnemies = 0;
            // Names stand as written: aggroEnemies counts tracked players on the team opposite the
            // destination, and neutralEnemies counts tracked players on the destination's own
            // team.
            var neutralEnemies = 0;

            // The opposing team of the destination; any team other than Team0 or Team1 maps to
            // Neutral.
            var team = dest.Team == UnitTeam.Team0 ? UnitTeam.Team1 : (dest.Team == UnitTeam.Team1 ? UnitTeam.Team0 : UnitTeam.Neutral);
            // The keys of UnitExpList are the tracked units; units that are not players are not
            // counted.
            foreach (var unit in DistributionState.UnitExpList.Keys)
            {
                if (unit is BasePlayer)
                {
                    if ((unit.Team == UnitTeam.Team0 && dest.Team == UnitTeam.Team1) || (unit.Team == UnitTeam.Team1 && dest.Team == UnitTeam.Team0))
                    {
                        aggroEnemies++;
                        continue;
                    }
                }

                if (unit is BasePlayer && unit.Team == dest.Team)
                {
                    neutralEnemies++;
                    continue;
                }

            }

            // bonus so it'll make the map faster
            soulAmount *= 1.2f;

            // The 1.2 soul factor above is applied after balancing, so 150 becomes 180. When no
            // tracked player is on the team opposing the destination, that opposing team receives
            // the award. Amounts are truncated to int, and zero or negative amounts are skipped.
            if (aggroEnemies == 0 && team != UnitTeam.Neutral)
            {
                if (soulAmount > 0) GiveSoulToTeam((int)soulAmount, team);
                if (expAmount > 0) GiveExpToTeam((int)expAmount, team);
            }

            // Independently, if the destination's team has any tracked player it receives the same
            // amounts, so both teams can be paid for one item.
            if (neutralEnemies != 0)
            {
                if (soulAmount > 0) GiveSoulToTeam((int)soulAmount, dest.Team);
                if (expAmount > 0) GiveExpToTeam((int)expAmount, dest.Team);
            }

            // Gold is not split: each of the two teams receives the full amount.
            if (goldAmount > 0)
            {
                GiveGoldToTeam((int)goldAmount, UnitTeam.Team0);
                GiveGoldToTeam((int)goldAmount, UnitTeam.Team1);
            }

            // Only items that got through every filter are kept in distributionMemory.
            distributionMemory.DistributionObjects.Add(o);
            return o;
        }

        public override void AddUnit(BaseUnit unit)
        {
            base.AddUnit(unit);

            // A new unit starts at its team's current totals rather than zero, and the indexer
            // overwrites any existing entry.
            DistributionState.UnitExpList[unit] = DistributionState.TeamExp[(int)unit.Team];
            DistributionState.UnitSoulList[unit] = DistributionState.TeamSoul[(int)unit.Team];
            DistributionState.UnitGoldList[unit] = DistributionState.TeamGold[(int)unit.Team];
        }

        public override void RemoveUnit(BaseUnit unit)
        {
            base.RemoveUnit(unit);
        }

        bool AnyAlliedPlayersInDistributionRange(BaseUnit unit)
        {
            // Units that are neither enemies nor towers pass without a range check.
            if (!unit.IsEnemy && !unit.IsTower)
            {
                return true;
            }

            bool playerInRange = false;

            // Searches within the game mode's DistributionRadius around the unit for a living
            // player or score-relevant unit of the same team. The result comes from the captured
            // flag, and the delegate returns false once the flag is set.
            unit.ParentLevel.ForEachEntity2D(delegate (BaseEntity entity)
            {
                var unit2 = entity as BaseUnit;
                if (unit2 != null)
                {
                    if (unit2 is BasePlayer || unit2.ScoreRelevant)
                    {
                        if (!unit2.IsDead && unit2.Team == unit.Team)
                        {
                            playerInRange = true;
                            return false;
                        }
                    }
                }

                return true;
            }, unit.Position, unit.ParentLevel.GameMode.DistributionRadius);

            return playerInRange;
        }

        void GiveResourceToTeam(int amount, UnitTeam team, int[] teamResources, System.Collections.Generic.Dictionary<BaseUnit, int> unitResources)
        {
            // The team total and each same-team unit's value rise by the same amount, keeping unit
            // values in step with the total.
            teamResources[(int)team] += amount;

            // Keys are copied first so the dictionary is not changed while its Keys are being
            // enumerated.
            var units = new System.Collections.Generic.List<BaseUnit>();

            foreach (var unit in unitResources.Keys)
            {
                if (unit.Team == team)
                {
                    units.Add(unit);
                }
            }

            foreach (var unit in units)
            {
                unitResources[unit] += amount;
            }
        }

        void GiveSoulToTeam(int soul, UnitTeam team)
        {
            GiveResourceToTeam(soul, team, DistributionState.TeamSoul, DistributionState.UnitSoulList);
        }

        void GiveExpToTeam(int exp, UnitTeam team)
        {
            GiveResourceToTeam(exp, team, DistributionState.TeamExp, DistributionState.UnitExpList);
        }

        void GiveGoldToTeam(int gold, UnitTeam team)
        {
            GiveResourceToTeam(gold, team, DistributionState.TeamGold, DistributionState.UnitGoldList);
        }

        protected override BaseDistributionUnit GetDistributionUnit(BaseUnit unit)
        {
            if (unit == null)
            {
                return null;
            }

            // Order decides the kind. Towers come first, then enemies that are not score-relevant,
            // split into jungle or lane creeps with BaseJungleCreep checked before BaseEnemy.
            // Everything else, including score-relevant enemies, is treated as a player.
            if (unit.IsTower)
            {
                return new InfinityDistributionUnit(unit.Team, UnitType.Tower);
            }
            else if (unit.IsEnemy && !unit.ScoreRelevant)
            {
                if (unit is BaseJungleCreep)
                {
                    return new InfinityDistributionUnit(unit.Team, UnitType.JungleCreep);
                }
                else if (unit is BaseEnemy)
                {
                    return new InfinityDistributionUnit(unit.Team, UnitType.LaneCreep);
                }
            }

            return new InfinityDistributionUnit(unit.Team, UnitType.Player);
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The unit count is one byte, matching ReadByte in ReadFromStream, and the ids use the
            // compact number form. Per-unit values are not sent.
            writer.Write((byte)DistributionState.UnitExpList.Count);

            foreach (var unit in DistributionState.UnitExpList.Keys)
            {
                StreamHelper.WriteNumberMostlySmallerThan16Bit(writer, unit.NetworkId);
            }

            // Totals are sent as Int32, so long matches keep their full totals.
            writer.Write(DistributionState.TeamExp[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamExp[(int)UnitTeam.Team1]);
            writer.Write(DistributionState.TeamSoul[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamSoul[(int)UnitTeam.Team1]);
            writer.Write(DistributionState.TeamGold[(int)UnitTeam.Team0]);
            writer.Write(DistributionState.TeamGold[(int)UnitTeam.Team1]);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // All three maps are cleared first, so a read fully replaces the tracked units.
            DistributionState.UnitExpList.Clear();
            DistributionState.UnitSoulList.Clear();
            DistributionState.UnitGoldList.Clear();

            var length = reader.ReadByte();
            for (var i = 0; i < length; i++)
            {
                var networkId = StreamHelper.ReadNumberMostlySmallerThan16Bit(reader);

                // Ids the local object manager does not know are still consumed, but their units
                // are skipped.
                var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(networkId);
                if (unit != null)
                {
                    DistributionState.UnitExpList.Add(unit, 0);
                    DistributionState.UnitSoulList.Add(unit, 0);
                    DistributionState.UnitGoldList.Add(unit, 0);
                }
            }

            // The read order must match WriteToStream: exp, soul, then gold, each as Team0 then
            // Team1.
            DistributionState.TeamExp[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamExp[(int)UnitTeam.Team1] = reader.ReadInt32();
            DistributionState.TeamSoul[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamSoul[(int)UnitTeam.Team1] = reader.ReadInt32();
            DistributionState.TeamGold[(int)UnitTeam.Team0] = reader.ReadInt32();
            DistributionState.TeamGold[(int)UnitTeam.Team1] = reader.ReadInt32();

            // Keys are copied before the values are set, as in GiveResourceToTeam, and every
            // tracked unit ends up equal to its team's totals.
            var units = new System.Collections.Generic.List<BaseUnit>();
            foreach (var unit in DistributionState.UnitExpList.Keys)
            {
                units.Add(unit);
            }

            foreach (var unit in units)
            {
                DistributionState.UnitExpList[unit] = DistributionState.TeamExp[(int)unit.Team];
                DistributionState.UnitSoulList[unit] = DistributionState.TeamSoul[(int)unit.Team];
                DistributionState.UnitGoldList[unit] = DistributionState.TeamGold[(int)unit.Team];
            }
        }
    }
}
