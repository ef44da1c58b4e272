/*
 * Infinite-arena game mode that reacts to tower deaths and to the time limit. After the base has
 * processed destroyed units, each fallen tower has one of three effects. It drops the shield of
 * the next live tower of its team in the same lane, or ends the match when lane 0 has none left.
 * Otherwise, with more than three players per team, it sets the opposing team's primary-lane
 * bonus. With three or fewer players per team, the server instead grants both teams that bonus
 * once game time reaches MaximumGameTime. Bonus changes go out as SetPrimaryLaneTeamBonusEvent so
 * clients get the same count.
 */
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Level.GameModes
{
    public class InfiniteArenaGameMode : BaseInfiniteArenaGameMode
    {
        /// <summary>
        /// Set once at construction; chooses between the tower-driven bonus (above 3) and the
        /// time-driven bonus (3 or fewer).
        /// </summary>
        private readonly int playersPerTeam;
        /// <summary>
        /// Limits the time-limit bonus to one trigger per match; PrepareLevelStart clears it.
        /// </summary>
        private bool suddenDeathChangesTriggered;

        #region Public Constructors

        /// <summary>
        /// Defaults to 4 players per team and an empty level name.
        /// </summary>
        public InfiniteArenaGameMode() : this(4, "")
        {
        }

        public InfiniteArenaGameMode(int playersPerTeam, string levelName) : base(levelName)
        {
            this.playersPerTeam = playersPerTeam;
        }

        #endregion

        #region Private Methods

        protected override void ProcessDestroyedUnits()
        {
            // The base processing runs before the kill list is cleared at the end of this method.
            base.ProcessDestroyedUnits();
            
            foreach (BaseUnit unit in killedUnitsFromEvents)
            {
                var tower = unit as Tower;
                if (tower != null)
                {
                    Tower newFrontTower = null;
                    // Looks for the remaining live tower of the same team and lane that is next in
                    // line: for Team1 the lowest SpawnPointOrderId, otherwise the highest.
                    Program.RootScene.Level.ForEachEntity(entity =>
                    {
                        var zTower = entity as Tower;
                        // A candidate must share the fallen tower's team and lane, and the first
                        // match is taken while none is chosen yet. For Team0 with order ids 1 and
                        // 2 alive, 2 wins; for Team1 with ids 3 and 4 alive, 3 wins. A fallen
                        // neutral tower never finds a candidate, because neutral towers are
                        // excluded.
                        if (zTower != null && zTower.Team != UnitTeam.Neutral && !zTower.IsDead &&
                            zTower.CurrentSpawnPointEntity.LaneId == tower.CurrentSpawnPointEntity.LaneId &&
                            zTower.Team == tower.Team)
                            if (newFrontTower == null || (tower.Team == UnitTeam.Team1 &&
                                                          zTower.CurrentSpawnPointEntity.SpawnPointOrderId <
                                                          newFrontTower.CurrentSpawnPointEntity.SpawnPointOrderId) ||
                                (tower.Team == UnitTeam.Team0 &&
                                 zTower.CurrentSpawnPointEntity.SpawnPointOrderId >
                                 newFrontTower.CurrentSpawnPointEntity.SpawnPointOrderId))
                            {
                                newFrontTower = zTower;
                            }
                        return true;
                    });

                    if (newFrontTower != null)
                    {
                        // Only the chosen tower loses its shield; towers further back in the lane
                        // keep theirs.
                        newFrontTower.DeactivateShield();
                    }
                    else
                    {
                        // No live tower of that team remains in the lane: lane 0 ends the match,
                        // and any other lane can only grant a bonus.
                        if (tower.CurrentSpawnPointEntity.LaneId == 0)
                        {
                            // The winner is the team opposite the one whose last lane-0 tower
                            // fell.
                            var team = tower.Team == UnitTeam.Team0 ? UnitTeam.Team1 : tower.Team == UnitTeam.Team1 ? UnitTeam.Team0 : UnitTeam.Neutral;
                            // A lane-0 tower belonging to neither Team0 nor Team1 passes Neutral
                            // to EndGame.
                            EndGame(team);
                        }
                        else
                        {
                            // The count is set to 1 rather than incremented, so losing a further
                            // lane resends the same value.
                            if (playersPerTeam > 3)
                            {
                                if (tower.Team == UnitTeam.Team0)
                                {
                                    PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1] = 1;
                                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                                        new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team1,
                                            PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1]));
                                }
                                else if (tower.Team == UnitTeam.Team1)
                                {
                                    PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0] = 1;
                                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                                        new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team0,
                                            PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0]));
                                }
                            }
                        }
                    }
                }
            }
            // Clearing here means each kill is handled once; later kills accumulate until the next
            // call.
            killedUnitsFromEvents.Clear();
        }

        #endregion

        #region Properties

        public override int PlayersPerTeam { get { return playersPerTeam; } }
        /// <summary>
        /// 4 players per team gives 32 - 16 = 16 rounds, 3 gives 20, and 1 gives 28.
        /// </summary>
        public override int RoundsBeforeShutdown { get { return 32 - playersPerTeam * 4; } }

        #endregion

        #region Public Methods

        public override void Tick()
        {
            base.Tick();

            // Only the server runs this, and only in matches of three or fewer per team, where the
            // tower-loss bonus never applies.
            if (!MultiplayerSystem.IsClient && PlayersPerTeam <= 3)
            {
                var gameScene = Program.OverrideScene as GameScene;

                // GameTime comes from the overriding GameScene; if the override is some other
                // scene type, nothing happens this tick.
                if (gameScene != null && gameScene.GameTimeProcessor.GameTime >= MaximumGameTime &&
                    !suddenDeathChangesTriggered)
                {
                    // A team that already has a bonus of 1 or more is left as is, and no event is
                    // resent for it.
                    if (PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0] < 1)
                    {
                        PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0] = 1;
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team0,
                            PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0]));
                    }

                    if (PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1] < 1)
                    {
                        PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1] = 1;
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPrimaryLaneTeamBonusEvent(UnitTeam.Team1,
                            PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1]));
                    }

                    // Set even when neither team needed a change, so the check does not repeat
                    // later in the match.
                    suddenDeathChangesTriggered = true;
                }
            }
        }

        public override void PrepareLevelStart(bool isSecondPlayerJoining = false)
        {
            base.PrepareLevelStart(isSecondPlayerJoining);
            // Cleared after the base preparation so the time-limit bonus can trigger again in the
            // new match.
            suddenDeathChangesTriggered = false;
        }

        #endregion
    }
}
