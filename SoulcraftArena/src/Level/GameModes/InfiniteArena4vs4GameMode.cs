/*
 * Adds 4-vs-4 rules on top of BaseInfiniteArenaGameMode. ProcessDestroyedUnits removes the shield
 * from the next living tower in the lane of each destroyed tower. A team that loses every tower in
 * lane 0 loses the match. When a side lane is emptied instead, the opposing team gets its
 * primary-lane bonus. Unlike the 2-vs-2 mode, there is no killer check and no time-based sudden
 * death. The bonus sits at index 1 for Team0 and index 2 for Team1, and is mirrored with
 * SetPrimaryLaneTeamBonusEvent.
 */
using Delta.Engine;
using SoulcraftArena.Authentication;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Scenes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities;


namespace SoulcraftArena.Level.GameModes
{
    public class InfiniteArena4vs4GameMode : BaseInfiniteArenaGameMode
    {
        public override int PlayersPerTeam
        {
            get { return 4; }
        }

        public InfiniteArena4vs4GameMode()
            : this("")
        {
        }

        public InfiniteArena4vs4GameMode(string levelName)
            : base(levelName)
        {
        }

        protected override void ProcessDestroyedUnits()
        {
            base.ProcessDestroyedUnits();

            // killedUnitsFromEvents is filled by the base class and cleared after the loop, so
            // each death is handled once.
            foreach (BaseUnit baseUnit in killedUnitsFromEvents)
            {
                var killedTower = baseUnit as Tower;
                if (killedTower != null)
                {
                    Tower newFrontTower = null;
                    Program.RootScene.Level.ForEachEntity(entity =>
                    {
                        Tower entityTower = entity as Tower;
                        if (entityTower != null &&
                            entityTower.Team != default(UnitTeam) &&
                            entityTower.IsDead == false &&
                            entityTower.CurrentSpawnPointEntity.LaneId ==
                            killedTower.CurrentSpawnPointEntity.LaneId &&
                            entityTower.Team == killedTower.Team
                        )
                        {
                            // Team1 promotes the remaining tower with the lowest SpawnPointOrderId
                            // and Team0 the one with the highest; for example, Team1 towers alive
                            // at order 5 and 2 pick 2.
                            if (newFrontTower == null ||
                                (killedTower.Team == UnitTeam.Team1 &&
                                 entityTower.CurrentSpawnPointEntity.SpawnPointOrderId <
                                 newFrontTower.CurrentSpawnPointEntity.SpawnPointOrderId)
                                ||
                                (killedTower.Team == UnitTeam.Team0 &&
                                 entityTower.CurrentSpawnPointEntity.SpawnPointOrderId >
                                 newFrontTower.CurrentSpawnPointEntity.SpawnPointOrderId)
                                )
                            {
                                newFrontTower = entityTower;
                            }
                        }
                        return true;
                    });
                    if (newFrontTower != null)
                    {
                        newFrontTower.DeactivateShield();
                    }
                    else
                    {
                        //all towers in lane destroyed!
                        if (killedTower.CurrentSpawnPointEntity.LaneId == 0)
                        {
                            //Primary Lane all towers destroyed
                            //Game over either team, whoever has the most points (HP remaining)
                            //wins. If both teams have the same amount of points, we have a
                            //draw

                            //Team 0 = no one
                            //Team 1 = team 0 -> killed team 1
                            //Team 2 = team 1 -> killed team 0

                            UnitTeam winner = killedTower.Team == UnitTeam.Team0
                                ? UnitTeam.Team1
                                : killedTower.Team == UnitTeam.Team1
                                    ? UnitTeam.Team0
                                    : default(UnitTeam);

                            EndGame(winner);
                        }
                        else
                        {
                            // Sets the bonus without checking its current value, so each emptied
                            // side lane sends the event again.
                            switch (killedTower.Team)
                            {
                                case UnitTeam.Team0:
                                    PrimaryLaneTeamBonusCount[2] = 1;
                                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                                        new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team1, PrimaryLaneTeamBonusCount[2]));
                                    break;
                                case UnitTeam.Team1:
                                    PrimaryLaneTeamBonusCount[1] = 1;
                                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                                        new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team0, PrimaryLaneTeamBonusCount[1]));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            killedUnitsFromEvents.Clear();
        }
    }
}
