/*
 * Keeps one list of registered units and, for each team, caches ally and enemy lists derived from
 * it. Add and Remove bump a shared change counter, and GetAllies and GetEnemies rebuild a team's
 * list only when that team's stored counter differs, so repeated queries between changes skip the
 * scan. Neutral units never appear in either list.
 */
using SoulcraftArena.Entities.Units;
using Delta.Utilities.Helpers;
using System.Collections.Generic;

namespace SoulcraftArena.Level
{
    public class TeamManager
    {
        private int teamCount;
        private long currentUpdate;
        private long[] enemyUpdateState;
        private List<BaseUnit>[] teamEnemies;

        private long[] allyUpdateState;
        private List<BaseUnit>[] teamAllies;

        private List<BaseUnit> allEnemies;

        public TeamManager()
        {
            // The counter and both state arrays start at zero, so queries made before any Add
            // return the empty lists without scanning.
            currentUpdate = 0L;
            allEnemies = new List<BaseUnit>();

            // Indexing the arrays by (int)team requires UnitTeam values to run from zero to
            // teamCount minus one.
            teamCount = EnumHelper.GetCount<UnitTeam>();
            teamEnemies = new List<BaseUnit>[teamCount];
            teamAllies = new List<BaseUnit>[teamCount];

            enemyUpdateState = new long[teamCount];
            allyUpdateState = new long[teamCount];

            for (int t = 0; t < teamCount; t++)
            {
                teamEnemies[t] = new List<BaseUnit>();
                teamAllies[t] = new List<BaseUnit>();
            }
        }

        public void Add(BaseUnit unit)
        {
            currentUpdate++;
            allEnemies.Add(unit);
        }

        public void Remove(BaseUnit unit)
        {
            currentUpdate++;
            allEnemies.Remove(unit);
        }

        public List<BaseUnit> GetAllies(UnitTeam team)
        {
            int teamId = (int)team;

            if (allyUpdateState[teamId] != currentUpdate)
            {
                List<BaseUnit> units = teamAllies[teamId];
                // The cached list object is cleared and refilled in place, so a list returned
                // earlier changes its contents on the next rebuild.
                units.Clear();

                foreach (BaseUnit unit in allEnemies)
                {
                    if (team == unit.Team && unit.Team != UnitTeam.Neutral)
                    {
                        units.Add(unit);
                    }
                }

                allyUpdateState[teamId] = currentUpdate;
            }

            return teamAllies[teamId];
        }

        public List<BaseUnit> GetEnemies(UnitTeam team)
        {
            int teamId = (int)team;

            if (enemyUpdateState[teamId] != currentUpdate)
            {
                List<BaseUnit> units = teamEnemies[teamId];
                units.Clear();

                foreach (BaseUnit unit in allEnemies)
                {
                    // Querying enemies of Neutral returns every non-neutral unit.
                    if (team != unit.Team && unit.Team != UnitTeam.Neutral)
                    {
                        units.Add(unit);
                    }
                }

                enemyUpdateState[teamId] = currentUpdate;
            }

            return teamEnemies[teamId];
        }
    }
}
