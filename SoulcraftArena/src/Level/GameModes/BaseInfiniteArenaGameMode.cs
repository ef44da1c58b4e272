/*
 * Runs an arena match that players may join while it is in progress, keeping team sizes, game
 * time, towers and team-balance buffs consistent between server and clients. On a non-client, Tick
 * registers the mode with the game tracker, sends the game time once a second, checks team balance
 * and admits queued joiners. HandleNewPlayer only queues a connection request, and
 * ProcessNewPlayers later dequeues it, picks a team, builds and places the player and announces
 * it. Both sides share playerDataToProcess as their lock. PrepareLevelStart rebuilds distribution
 * state, creeps and towers, and ResetGame redistributes teams before calling it. ProcessEvents
 * turns SecondElapsedEvent and KillEvent into game time, overtime and sudden-death notices and
 * cached tower or shrine kills.
 */
namespace SoulcraftArena.Level.GameModes {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using CharacterStore;
    using Delta.Engine;
    using Delta.Utilities;
    using Delta.Utilities.Authentication.Authentication;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Helpers.Networking;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Authentication;
    using SoulcraftArena.Engine;
    using SoulcraftArena.Entities;
    using SoulcraftArena.Entities.Environment;
    using SoulcraftArena.Entities.Projectiles;
    using SoulcraftArena.Entities.Trigger;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Enemies;
    using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
    using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
    using SoulcraftArena.Entities.Units.Enemies.Towers;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.GameTracking.Events;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Level.Distribution;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArena.Multiplayer.Events;
    using SoulcraftArena.Multiplayer.Medals;
    using SoulcraftArena.Player;
    using SoulcraftArena.UI.Scenes;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Inifinte arena game mode
    /// Allows single player games until a certain player number is reached
    /// </summary>
    public class BaseInfiniteArenaGameMode : BaseGameMode {
        /// <summary>
        /// Element and attribute names that LoadFromXml and SaveToXml share for the team-unbalance
        /// buff table; renaming any of them stops previously saved data from being read back.
        /// </summary>
        private const string TeamDeltaBuffKeyword = "TeamUnbalanceBuff";
        private const string DamageBuffValueKeyword = "DamageBuff";
        private const string HealthBuffValueKeyword = "HealthBuff";
        private const string SizeBuffValueKeyword = "SizeBuff";
        private const string NumberValueKeyword = "Number";

        /// <summary>
        /// trigger first run ~ used in tvMode
        /// </summary>
        protected bool firstRun;

        /// <summary>
        /// cached kills processed from events
        /// </summary>
        protected List<BaseUnit> killedUnitsFromEvents;

        /// <summary>
        /// ensure sudden death message is only sent on time (after 45min)
        /// </summary>
        protected bool suddenDeathMessageSent;

        /// <summary>
        /// Gets or sets a value indicating whether the teams are unbalanced 
        /// </summary>
        protected bool teamAreUnbalanced;

        /// <summary>
        /// Gets or sets a value indicating whether we have notified the players about an unbalanced team
        /// and whether the game will be restarted after a certain time
        /// </summary>
        protected bool unbalancedNotified;

        /// <summary>
        /// Gets or sets the balance countdown
        /// if this value reaches zero, the players will be notified about an unbalanced teams
        /// and a subsequent balancing will occur if the situation persists
        /// </summary>
        protected float balanceCountdown;

        /// <summary>
        /// Time moments before restarting the game 
        /// </summary>
        protected float restartTimer;

        protected int lastDir;

        // Lanecache id and the tower spawn point
        public SortedList<int, SortedList<int, TowerSpawnPointEntity>> TowerSpawnPointLanes;

        /// <summary>
        /// Exposes only lane 0 of TowerSpawnPointLanes. TowerSpawnPointLanes stays null until
        /// PrepareLevelStart builds it on a non-client, so neither accessor works before that. The
        /// setter uses the SortedList indexer, which adds lane 0 if it is absent and replaces it
        /// otherwise.
        /// </summary>
        public override SortedList<int, TowerSpawnPointEntity> TowerSpawnPoints 
        {
            get 
            {
                return TowerSpawnPointLanes[0];
            }
            set 
            {
                TowerSpawnPointLanes[0] = value;
            }
        }

        /// <summary>
        /// Join requests queued by HandleNewPlayer and consumed, at most one per pass, by
        /// ProcessNewPlayers. The queue object is also the lock that guards both this queue and
        /// playerDataToProcessRemove, so every access to either must take it.
        /// </summary>
        protected Queue<KeyValuePair<GrainCharacterData, ClientData>> playerDataToProcess;

        /// <summary>
        /// Existing players found to share a user id with a new request; ProcessNewPlayers
        /// disconnects every one of them before it admits the next queued player.
        /// </summary>
        protected Queue<BasePlayer> playerDataToProcessRemove;

        /// <summary>
        /// notify players only once abut sudden death mode
        /// </summary>
        protected bool notifiedOverTimeStart;

        /// <summary>
        /// notify players only once abut sudden death mode
        /// </summary>
        protected bool notifiedSuddenDeathStart;

        /// <summary>
        /// delay a join info of new players in the game for a certain amount 
        /// of ticks.. rest is neccessary to be synced with the server (7 ticks breaks!!)
        /// </summary>
        private int processNewPlayersTickDelay;

        /// <summary>
        /// Sets the value for bonuses for team composition
        /// if for example one team has two more players, the other team gets stats bonus.
        /// index0 ist the playerCount delta, before playerDelta > 2 the teams will not be unbalanced anymore
        /// index1 health buff
        /// index2 damage buff
        /// index3 scale buff
        /// </summary>       
        private float[,] teamDeltaPlayerBuffValues;

        #region Properties

        /// <summary>
        /// Gets the number of players per team for this mode.
        /// Default: 2
        /// </summary>
        public virtual int PlayersPerTeam {
            // Base value for the per-team cap. It sets the join limit (twice this value), the free
            // slots per team in RedistributePlayerTeams, the team-full test for grouped joiners
            // and the row count of the team-unbalance buff table.
            get {
                return 2;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInfiniteArenaGameMode" /> class.
        /// </summary>
        public BaseInfiniteArenaGameMode()
            : this(string.Empty) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInfiniteArenaGameMode" /> class.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        public BaseInfiniteArenaGameMode(string levelName)
            : base(levelName) {
            // Declares the tracker event types that ProcessEvents handles; once Tick adds this
            // mode as a processor, KillEvent and SecondElapsedEvent drive the game-time counter
            // and kill caching.
            this.ProcessorEventTypes.Add(typeof(KillEvent));
            this.ProcessorEventTypes.Add(typeof(SecondElapsedEvent));
            // Makes the first Tick that finds both a level and a game tracker register this mode
            // as a processor; until then registration is retried every tick.
            this.firstRun = true;

            // KillEvents processing partial services
            this.killedUnitsFromEvents = new List<BaseUnit>();

            this.suddenDeathMessageSent = false;
            this.playerDataToProcess = new Queue<KeyValuePair<GrainCharacterData, ClientData>>();
            this.playerDataToProcessRemove = new Queue<BasePlayer>();
            // One distributor per mode instance; ResetGame resets it, and PrepareLevelStart and
            // ProcessNewPlayers add players to it.
            this.Distributor = new InfinityDistributor(this);
            // The virtual PlayersPerTeam is read here, so a subclass override decides the row
            // count. Row r holds the buffs for a player-count delta of r + 1, and the columns are
            // damage (0), health (1) and scale (2), as the GetTeamDelta*Buff methods and
            // LoadFromXml index them.
            this.teamDeltaPlayerBuffValues = new float[this.PlayersPerTeam, 3];
        }

        #endregion

        /// <summary>
        /// The client branch does nothing beyond processor registration, except on a TV mode
        /// server, which also admits joiners. The non-client branch runs, in this order:
        /// registration, destroyed-unit processing, the once-a-second time sync, the balance check
        /// and join processing.
        /// </summary>
        public override void Tick() {
            base.Tick();
            if (MultiplayerSystem.IsClient) {
                // used in tv mode only 
                if (this.firstRun) {
                    // Both objects must exist before registering; otherwise firstRun stays true
                    // and the check repeats on the next tick.
                    if (Program.RootScene.Level != null && Program.RootScene.Level.GameTracker != null) {
                        Program.RootScene.Level.GameTracker.AddProcessor(this);
                        this.firstRun = false;
                    }
                }

                var eventManager = MultiplayerSystem.Instance.EventManager;
                if (eventManager.TvModeServer) {
                    ProcessNewPlayers();
                    return;
                }
            }
            else {
                // init of stats processor client-side..
                if (this.firstRun) {
                    if (Program.RootScene.Level != null && Program.RootScene.Level.GameTracker != null) {
                        Program.RootScene.Level.GameTracker.AddProcessor(this);
                        // Re-enables the creep end area of each team whose
                        // PrimaryLaneTeamBonusCount is above zero. PrepareLevelStart zeroes those
                        // counts on a fresh start, so the areas keep whatever state they already
                        // have in that case.
                        Program.RootScene.Level.ForEachEntity(entity => {
                            var area = entity as AreaEntity;
                            if (area != null) {
                                if (this.PrimaryLaneTeamBonusCount[(int)UnitTeam.Team0] > 0) {
                                    if (area.Name == "EndAreaCreepsTeam0") {
                                        area.AreaDisabled = false;
                                    }
                                }

                                if (this.PrimaryLaneTeamBonusCount[(int)UnitTeam.Team1] > 0) {
                                    if (area.Name == "EndAreaCreepsTeam1") {
                                        area.AreaDisabled = false;
                                    }
                                }
                            }

                            return true;
                        });
                        this.firstRun = false;
                    }
                }

                // Empty in this class; subclasses override it, for example to act on the tower and
                // shrine kills cached in killedUnitsFromEvents.
                this.ProcessDestroyedUnits();

                // Sends the current gameTime to clients once per second so their clocks follow the
                // server's counter.
                if (Time.EverySecond) {
                    // giving the client time synced with the sever
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(new SetTimeEvent(this.gameTime)));
                }

                // The balance check runs before new players are admitted, so a player joining in
                // this tick is not counted until the next one.
                this.CheckTeamsBalance();
                this.ProcessNewPlayers();
            }
        }

        /// <summary>
        /// Processes destroyed units
        /// </summary>
        protected virtual void ProcessDestroyedUnits() {
        }

        /// <summary>
        /// Counts players per team and treats a difference above two as unbalanced. Example: with 5
        /// against 2 the difference is 3, so a countdown of 10 starts, reduced by Time.TickDelta
        /// each tick. When it reaches zero, the players are notified once, and a second timer of
        /// gameTime × 0.1 starts. When that timer also runs out, one player moves from the larger
        /// team to the smaller one and the game ends with the larger team as winner.
        /// </summary>
        private void CheckTeamsBalance() {
            // Sized by the full UnitTeam enum, so indexing by (int)player.Team stays in range for
            // every team value, not only Team0 and Team1.
            int[] counter = new int[EnumHelper.GetCount<UnitTeam>()];

            foreach (var player in Program.RootScene.Players) {
                counter[(int)player.Team]++;
            }

            // check if any team has only one player left
            // if so, notify all players about queued team redistribution and wait for 10seconds
            // after the time has run out, redistribute the teams so the team is balanced again and restart
            if (Math.Abs(counter[(int)UnitTeam.Team0] - counter[(int)UnitTeam.Team1]) > 2) {
                // The countdown is set only on entering the unbalanced state; later ticks in the
                // same episode keep decrementing it instead of restarting it.
                if (!this.teamAreUnbalanced) {
                    this.balanceCountdown = 10;
                }

                this.teamAreUnbalanced = true;
                if (this.balanceCountdown > 0) {
                    this.balanceCountdown -= Time.TickDelta;
                }

                // Runs once per unbalanced episode. The value shown to players and the restart
                // timer come from the same product, truncated for the message. Example: gameTime
                // 300 gives 30 in the message and a restartTimer of 30.
                if (this.balanceCountdown <= 0 && !this.unbalancedNotified) {
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new UnbalancedTeamsMessageEvent(true, (int)(this.gameTime * 0.1f)));
                    this.unbalancedNotified = true;
                    this.restartTimer = this.gameTime * 0.1f;
                }

                if (this.unbalancedNotified) {
                    this.restartTimer -= Time.TickDelta;
                    if (this.restartTimer <= 0) {
                        this.restartTimer = 0;
                        this.teamAreUnbalanced = false;
                        this.balanceCountdown = 0;
                        this.unbalancedNotified = false;
                        // clear message
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new UnbalancedTeamsMessageEvent());

                        // A tie cannot reach this point because the difference is above two, so
                        // this always names the larger team. Only the first matching player moves
                        // (break), which shrinks the gap by two: 5 against 2 becomes 4 against 3.
                        UnitTeam unbalancedTeam = counter[(int)UnitTeam.Team0] > counter[(int)UnitTeam.Team1] ? UnitTeam.Team0 : UnitTeam.Team1;
                        UnitTeam balancedTeam = unbalancedTeam == UnitTeam.Team0 ? UnitTeam.Team1 : UnitTeam.Team0;

                        foreach (BasePlayer player in Program.RootScene.Players) {
                            if (player.Team == unbalancedTeam) {
                                player.UpdateTeam(balancedTeam);
                                break;
                            }
                        }

                        // The larger team is passed as the winner, ending the match that the
                        // restart notice announced.
                        this.EndGame(unbalancedTeam);
                        return;
                    }
                }
            }
            else {
                // If the gap drops to two or less before the restart, all balance state is cleared
                // and an empty UnbalancedTeamsMessageEvent removes the notice.
                if (this.teamAreUnbalanced) {
                    this.restartTimer = 0;
                    this.teamAreUnbalanced = false;
                    this.balanceCountdown = 0;
                    this.unbalancedNotified = false;
                    // clear message
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new UnbalancedTeamsMessageEvent());
                }
            }
        }

        /// <summary>
        /// Ends the game.
        /// </summary>
        /// <param name="winnerTeam">The winning team.</param>
        protected void EndGame(UnitTeam winnerTeam) {
            // On any non-client the game scene switches to the End state. The server then also
            // records WinTeam and broadcasts GameEndedEvent. Single player only records WinTeam,
            // and a client changes nothing here.
            if (!MultiplayerSystem.IsClient) {
                // change game state when not pagebased
                (Program.OverrideScene as GameScene).ChangeGameState(GameStateType.End);
            }

            if (MultiplayerSystem.IsServer) {
                // notify server and clients about game end
                Program.RootScene.Level.WinTeam = winnerTeam;
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameEndedEvent(winnerTeam));
            }
            else {
                if (MultiplayerSystem.IsSingle) {
                    Program.RootScene.Level.WinTeam = winnerTeam;
                }
            }
        }

        /// <summary>
        /// Prepares a reset of the level.
        /// </summary>
        public override void ResetGame() {
            // Kills every BaseEnemy through its own OnDeath with an empty Damage, redistributes
            // teams, then calls PrepareLevelStart(false). Teams are therefore settled before
            // PrepareLevelStart adds each player to the distributor and resets it to its start
            // level.
            Log.Info("[InfiniteArena] Reset game");

            SoulcraftLevel level = Program.RootScene.Level;

            // Reset Distributor
            this.Distributor.Reset();

            // reset global states..
            this.suddenDeathMessageSent = false;

            // Each enemy dies as its own killer, so the kill is not credited to any player or
            // team.
            level.ForEachEntity(entity => {
                BaseEnemy baseEnemy = entity as BaseEnemy;
                if (baseEnemy != null) {
                    baseEnemy.OnDeath(baseEnemy, new Damage(), true);
                }
                return true;
            });

            // redistribute players
            this.RedistributePlayerTeams();

            // Respawn all creeps, towers etc.
            this.PrepareLevelStart(false);
        }

        /// <summary>
        /// Redistributes the player teams (grouped and in new games).
        /// </summary>
        protected void RedistributePlayerTeams() {
            // Grouped players are placed first, one group at a time in the order given by
            // UnitGroup's own comparison. Ungrouped players follow, strongest first, each going to
            // the team with more free slots or, when slots are equal, to the lower summed
            // MatchmakingSkill.
            Dictionary<int, UnitGroup> groups = this.GetExistingGroups();
            List<UnitGroup> counts = new List<UnitGroup>();
            counts.AddRange(groups.Values);
            counts.Sort();
            List<BasePlayer> free = new List<BasePlayer>();
            foreach (BasePlayer player in Program.RootScene.Players) {
                if (player.GroupId == -1) {
                    free.Add(player);
                }
            }

            // Index 0 is never filled. Indexes 1 and 2 match UnitTeam.Team0 and Team1, as the
            // (UnitTeam)(team + 1) cast in PrepareLevelStart also shows, so the arrays can be
            // indexed directly by (int)team.
            int[] freeSlots = new int[] { 0, this.PlayersPerTeam, this.PlayersPerTeam };
            float[] ratings = new float[3];
            for (int i = 0; i < counts.Count; i++) {
                List<BaseUnit> grouped = counts[i].Units;
                UnitTeam team = UnitTeam.Team0;
                // A group that fits both teams goes to a random one, and one that fits a single
                // team goes there. Example with PlayersPerTeam 2: a group of 3 fits neither team,
                // so its members join the free list and may end up on opposite teams.
                if (grouped.Count <= freeSlots[1] && grouped.Count <= freeSlots[2]) {
                    // select random
                    team = RandomHelper.RandomFloat() >= 0.5f ? UnitTeam.Team0 : UnitTeam.Team1;
                }
                else if (grouped.Count <= freeSlots[1]) {
                    team = UnitTeam.Team0;
                }
                else if (grouped.Count <= freeSlots[2]) {
                    team = UnitTeam.Team1;
                }
                else {
                    Log.Warning("Could not allocate grouped players to a single team, there are not enough free slots. For this match they will play against each other (Should not happen).");
                    foreach (BaseUnit tmpUnit in grouped) {
                        BasePlayer tmpPlayer = tmpUnit as BasePlayer;

                        if (tmpPlayer != null) {
                            free.Add(tmpPlayer);
                        }
                    }

                    continue;
                }

                // Slots are reduced by the full group size, including any non-player units, while
                // ratings add up only the members that are BasePlayer.
                freeSlots[(int)team] -= grouped.Count;
                foreach (BaseUnit tmpUnit in grouped) {
                    BasePlayer tmpPlayer = tmpUnit as BasePlayer;

                    if (tmpPlayer != null) {
                        tmpPlayer.UpdateTeam(team);
                        ratings[(int)team] += tmpPlayer.MatchmakingSkill;
                    }
                }
            }

            // Sort
            free.Sort((BasePlayer a, BasePlayer b) => b.MatchmakingSkill.CompareTo(a.MatchmakingSkill));

            // Redistribute on team with lowest rating
            foreach (BasePlayer freePlayer in free) {
                UnitTeam freeTeam = UnitTeam.Team0;

                // When all players are free
                if (freeSlots[(int)UnitTeam.Team0] == freeSlots[(int)UnitTeam.Team1]) {
                    // No free slots
                    if (freeSlots[(int)UnitTeam.Team0] == 0) {
                        Log.Warning("No free slots? Wtf? Should not happen... Simply kick him out of game. Shit happens :)");
                        MultiplayerSystem.Instance.DisconnectPlayer(freePlayer.NetworkOwnerId);
                    }
                    else {
                        freeTeam = ratings[(int)UnitTeam.Team0] <= ratings[(int)UnitTeam.Team1]
                            ? UnitTeam.Team0 : UnitTeam.Team1;
                    }
                }
                else if (freeSlots[(int)UnitTeam.Team0] > freeSlots[(int)UnitTeam.Team1]) {
                    freeTeam = UnitTeam.Team0;
                }
                else {
                    freeTeam = UnitTeam.Team1;
                }

                freeSlots[(int)freeTeam]--;
                ratings[(int)freeTeam] += freePlayer.MatchmakingSkill;
                freePlayer.UpdateTeam(freeTeam);
            }

            // Send Setteam to all
            if (MultiplayerSystem.IsServer) {
                foreach (var player in Program.RootScene.Players) {
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerTeamEvent(player, player.Team));
                }
                
                MultiplayerSystem.Instance.UpdateGameInstanceManagerPlayerStatus();
            }
        }

        /// <summary>
        /// Lane cache init
        /// </summary>
        /// <param name="isSecondPlayerJoining">
        /// possibility to reset the enemies or keep aliave.
        /// used when a second player joins the game after creeps, the game or existing entities are already updated 
        /// </param>
        public override void PrepareLevelStart(bool isSecondPlayerJoining = false) {
            // The base class is always called with false; isSecondPlayerJoining only decides below
            // whether creep spawners and creeps are reset. The server first broadcasts
            // ResetGameModeEvent so clients reset before the events that follow.
            base.PrepareLevelStart(false);
            Log.Info(LogCategory.Engine, 5, "Initializing game mode");
            if (MultiplayerSystem.IsServer) {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new ResetGameModeEvent());
            }

            var level = Program.RootScene.Level;
            level.ClearPlayerStats();

            // The team count from the mode settings decides how many teams receive towers in the
            // lane loop below.
            int teams = (int)GameModeSettings.GetStat(GameModeScaleProperties.TeamCount);

            this.gameTime = 0;
            this.suddenDeathMessageSent = false;
            // Recreated on every start with one slot per UnitTeam value, so bonus counts from an
            // earlier match never carry over.
            this.PrimaryLaneTeamBonusCount = new int[Enum.GetNames(typeof(UnitTeam)).Length];

            // create player xp distribution
            this.currentXpTickTimer = 0.0f;
            this.currentSoulTickTimer = 0.0f;
            this.currentPointTickTimer = 0.0f;

            // stop song in case it is running
            Music.Stop();

            // client disrespects this event because player will not be added or even not cleared..
            if (!MultiplayerSystem.IsClient && Program.RootScene.Players != null) {
                // Only logs; the code below still reads XPTable at PlayerStartLevel.
                if (this.PlayerStartLevel > this.PlayerMaxLevel || this.PlayerStartLevel > this.XPTable.Length - 1) {
                    Log.Warning("Invalid PlayerStart level set !");
                }

                // Every current player is added to the distributor and reset to its level; on a
                // server each reset is also broadcast so clients reset the same player.
                foreach (BasePlayer player in Program.RootScene.Players) {
                    this.Distributor.AddUnit(player);
                    
                    // No problem that client call this, because it wont spawn players..
                    // it actually only reset Playerstats..
                    player.ResetToLevel();
                    if (MultiplayerSystem.IsServer) {
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new ResetPlayerToLevelEvent(player));
                    }
                }

                // Team experience, souls and gold, and every distributor unit's experience, souls
                // and gold, are set to the configured start values, then one
                // DistributionUpdateEvent sends the result to clients.
                for (int i = 0; i < this.Distributor.DistributionState.TeamExp.Length; i++) {
                    this.Distributor.DistributionState.TeamExp[i] = (int)this.XPTable[this.PlayerStartLevel];
                }

                // The keys are copied into fresh first, so the writes into UnitExpList below are
                // not made while its own key collection is being enumerated.
                List<BaseUnit> fresh = new List<BaseUnit>();
                foreach (BaseUnit unit in this.Distributor.DistributionState.UnitExpList.Keys) {
                    fresh.Add(unit);
                }

                foreach (BaseUnit unit in fresh) {
                    this.Distributor.DistributionState.UnitExpList[unit] = (int)this.XPTable[this.PlayerStartLevel];
                    this.Distributor.DistributionState.UnitSoulList[unit] = (int)this.StartSouls;
                    // Set Gold 
                    this.Distributor.DistributionState.UnitGoldList[unit] = (int)this.StartGold;
                }

                for (int i = 0; i < this.Distributor.DistributionState.TeamSoul.Length; i++) {
                    this.Distributor.DistributionState.TeamSoul[i] = (int)this.StartSouls;
                    this.Distributor.DistributionState.TeamGold[i] = (int)this.StartGold;
                }

                MultiplayerSystem.Instance.EventManager.AddSendEvent(new DistributionUpdateEvent());

                // In case a game gets restarted..
                level.WinTeam = UnitTeam.Neutral;

                // Built once per mode instance from every TowerCreepSpawner's spawn points, keyed
                // by lane id and then SpawnPointOrderId. Position n within a lane is therefore the
                // n-th smallest order id. A repeated order id within one lane makes SortedList.Add
                // throw.
                if (this.TowerSpawnPointLanes == null) {
                    this.TowerSpawnPointLanes = new SortedList<int, SortedList<int, TowerSpawnPointEntity>>();

                    // initialize spawning towers
                    level.ForEachEntity(entity => {
                        var towerCreepSpawner = entity as TowerCreepSpawner;
                        if (towerCreepSpawner != null) {
                            foreach (TowerSpawnPointEntity spawnPoint in towerCreepSpawner.SpawnPointList) {
                                if (!this.TowerSpawnPointLanes.ContainsKey(spawnPoint.LaneId)) {
                                    this.TowerSpawnPointLanes.Add(spawnPoint.LaneId, new SortedList<int, TowerSpawnPointEntity> ());
                                }

                                this.TowerSpawnPointLanes[spawnPoint.LaneId].Add(spawnPoint.SpawnPointOrderId, spawnPoint);
                            }
                        }

                        return true;
                    }); 
                }

                // Handle Towers and creeps
                TowerCreepSpawner towerSpawner = null;
                // A single pass over the level that removes existing towers (announced with
                // RemoveFromLevelEvent), remembers the first TowerCreepSpawner, and, unless a
                // second player is joining, resets creep spawners and marks creeps dead. It also
                // removes projectiles and expiring effects and reloads all other effects.
                level.ForEachEntity(entity => {
                    // Remove towers already in level ScanManager (defensive, because command object will contain spawned towers every time base tower has moved)
                    var currentTower = entity as BaseTower;
                    if (currentTower != null) {
                        currentTower.IsDead = true;
                        currentTower.ClientAddToLevel = false;
                        currentTower.CurrentSpawnPointEntity = null;
                        currentTower.TargetSpawnPointEntity = null;
                        currentTower.DeactivateShield();
                        level.Remove(currentTower);
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new RemoveFromLevelEvent(currentTower));
                    }

                    // Only the first TowerCreepSpawner found is kept; it spawns the towers for
                    // every lane below.
                    if (towerSpawner == null) {
                        var tcs = entity as TowerCreepSpawner;
                        if (tcs != null) {
                            towerSpawner = tcs;
                        }
                    }

                    // reset lanecreeps
                    if (!isSecondPlayerJoining) {
                        // IMPORTANT: CatchupSpawn will fail if the wave levels aren't reset
                        var spawner = entity as LaneCreepSpawner;
                        if (spawner != null) {
                            spawner.ResetWaveLevels();

                            if (MultiplayerSystem.IsServer) {
                                MultiplayerSystem.Instance.EventManager.AddSendEvent(new ResetWaveLevelsLaneCreepSpawnerEvent(spawner));
                            }
                        }

                        var spawnerJ = entity as JungleCreepSpawner;
                        if (spawnerJ != null) {
                            spawnerJ.ResetWaveLevels();

                            if (MultiplayerSystem.IsServer) {
                                MultiplayerSystem.Instance.EventManager.AddSendEvent(new ResetWaveLevelsJungleCreepSpawnerEvent(spawnerJ));
                            }
                        }

                        var creep = entity as BaseLaneCreep;
                        if (creep != null) {
                            creep.IsDead = true;
                            creep.ClientAddToLevel = false;
                        }

                        var jCreep = entity as BaseJungleCreep;
                        if (jCreep != null) {
                            jCreep.IsDead = true;
                            jCreep.ClientAddToLevel = false;
                        }
                    }

                    // Clear projectiles
                    var projectile = entity as BaseProjectile;
                    if (projectile != null) {
                        level.Remove(projectile);
                    }

                    // Clear dangerarea etc effects
                    var effect = entity as EffectEntity;
                    if (effect != null) {
                        if (effect is ExpiringEffectEntity) {
                            level.Remove(effect);
                        }
                        else {
                            effect.ReLoadEffect();
                        }
                    }

                    return true;
                });

                // Resets the kept spawner's towers after the old towers were marked dead and
                // removed.
                if (towerSpawner != null) {
                    towerSpawner.ResetAllTowers();
                }

                // has to be executed after tower removal
                level.ProcessAddRemoveEntities();

                // reset team bonus
                for (var i = 0; i < this.PrimaryLaneTeamBonusCount.Length; i++) {
                    this.PrimaryLaneTeamBonusCount[i] = 0;
                }

                // Cached tower and shrine kills from the previous match are dropped with the team
                // bonus counts.
                this.killedUnitsFromEvents.Clear();

                int towerSpawnPointId = 0;
                foreach (int laneId in this.TowerSpawnPointLanes.Keys) {
                    if (this.TowerSpawnPointLanes[laneId].Count > 0) {
                        if (teams > 2) {
                            Log.Warning("The variable tower spawn mechanic is only designed for two teams right now and will propbably break ");
                        }

                        // Each team gets the smaller of the configured TowersPerTeam and half the
                        // lane's spawn points, using integer division. Example: 7 points and
                        // TowersPerTeam 4 give 3 towers per team. Team0 uses indexes 0, 1, 2 and
                        // Team1 uses 6, 5, 4, so the middle point 3 stays empty.
                        int towersPerTeam = (int)this.GameModeSettings.GetStat(GameModeScaleProperties.TowersPerTeam);
                        int maxTowersPerTeam = this.TowerSpawnPointLanes[laneId].Count / 2;
                        int teamTowerCounter = Math.Min(towersPerTeam, maxTowersPerTeam); //// The minimum is the maximum :)
                        int totalTowerSpawnCount = teams * teamTowerCounter;
                        for (int team = 0; team < teams; team++) {
                            for (int i = 0; i < teamTowerCounter; i++) {
                                bool isLastTowerPerTeam = i == teamTowerCounter - 1;
                                // Team0 fills the lane from its start and Team1 from its end, each
                                // moving inward as i grows.
                                int n = team == 0 ? i : this.TowerSpawnPointLanes[laneId].Count - i - 1;

                                Type towerType = null;
                                UnitTeam currentTeam = (UnitTeam) (team + 1);
                                TowerSpawnPointEntity spawnPointEntity = this.TowerSpawnPointLanes[laneId][n];
                                bool isLaneLastSpawnPoint = n == this.TowerSpawnPointLanes[laneId].Count - 1;

                                // On lane 0 the two end points hold the nexus towers: an Angel one
                                // for Team0 and a Daemon one for Team1. Other lane 0 points get
                                // regular towers, and other lanes get major inhibitors at their
                                // ends and inhibitors elsewhere.
                                if (laneId == 0 && (n == 0 || isLaneLastSpawnPoint)) {
                                    UnitTeam selectedUnitTeam = (UnitTeam) (team + 1);
                                    switch (selectedUnitTeam) {
                                        case UnitTeam.Team0:
                                            towerType = typeof(AngelNexusTower);
                                            break;
                                        case UnitTeam.Team1:
                                            towerType = typeof(DaemonNexusTower);
                                            break;
                                    }
                                }
                                else {
                                    switch ((UnitTeam) (team + 1)) {
                                        case UnitTeam.Team0:
                                            towerType = laneId == 0 ? typeof(AngelTower) : ((n == 0 || isLaneLastSpawnPoint) ? typeof(AngelMajorInhibitor) : typeof(AngelInhibitor));
                                            break;
                                        case UnitTeam.Team1:
                                            towerType = laneId == 0 ? typeof(DaemonTower) : ((n == 0 || isLaneLastSpawnPoint) ? typeof(DemonMajorInhibitor) : typeof(DemonInhibitor));
                                            break;
                                    }
                                }

                                // Only lane 0 towers get a planned spawn time and order. End
                                // points use the nexus time with order 0, the next points inward
                                // (n 1 or Count - 2) the middle time with order 1, and the rest
                                // the outer time with order 2. Towers on other lanes keep 0 for
                                // both.
                                float startSpawnTime = 0; // planned spawnTime
                                int orderId = 0;
                                if (laneId == 0) {
                                    if (n == 0 || isLaneLastSpawnPoint) {
                                        startSpawnTime = this.AttackStateNexusTurretTime;
                                        orderId = 0;
                                    }
                                    else if (n == 1 || n == this.TowerSpawnPointLanes[laneId].Count - 2) {
                                        startSpawnTime = this.AttackStateMiddleTurretTime;
                                        orderId = 1;
                                    }
                                    else {
                                        startSpawnTime = this.AttackStateOuterTurretTime;
                                        orderId = 2;
                                    }
                                }

                                towerSpawnPointId++;
                                BaseTower baseTower = towerSpawner.Spawn(towerType, spawnPointEntity, currentTeam, startSpawnTime, false);
                                baseTower.OrderId = orderId;
                                baseTower.RemoteCountdown = true;
                                level.Add(baseTower);

                                // Every tower a team gets is shielded except the last one placed,
                                // which is the innermost, so that one can be attacked first.
                                if (!isLastTowerPerTeam) {
                                    baseTower.ActivateShield();
                                }
                                else {
                                    baseTower.DeactivateShield();
                                }

                                // The server sends the spawner and spawn point with each tower so
                                // clients can spawn the same tower at the same place.
                                if (MultiplayerSystem.IsServer) {
                                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new SpawnTowerFromTowerSpawnerEvent(baseTower, towerSpawner, spawnPointEntity));
                                }
                            }
                        }
                    }
                }

                // When the override scene is a GameScene, its HUD player stats and both teams'
                // point and kill counters are zeroed for the new match.
                GameScene defaultSceneGame = Program.OverrideScene as GameScene;

                if (defaultSceneGame != null) {
                    Log.Info("Prepeare start level is resetting the game");
                    if (defaultSceneGame.PlayerHud != null) {
                        defaultSceneGame.PlayerHud.ResetPlayerStats();
                    }

                    defaultSceneGame.TeamPointProcessor.BlueTeamPoints = 0;
                    defaultSceneGame.TeamPointProcessor.RedTeamPoints = 0;
                    defaultSceneGame.TeamKillsProcessor.BlueTeamKills = 0;
                    defaultSceneGame.TeamKillsProcessor.RedTeamKills = 0;
                }

                // update events for client sync
                if (MultiplayerSystem.IsServer) {
                    // update gameTime for clients..
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(new SecondElapsedEvent(true)));

                    // update stats..
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(new KillEvent(true, null, null)));
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(new GamePointEvent(true)));
                }
            }

            // Cleared on every side, so overtime and sudden death can be announced again in the
            // new match.
            this.notifiedOverTimeStart = false;
            this.notifiedSuddenDeathStart = false;

            // With this false, ProcessEvents stops advancing gameTime until
            // PlayersReadyGameRunning is set again.
            this.PlayersReadyGameRunning = false;

            Log.Info(LogCategory.Engine, 5, "Game mode ready");
        }

        /// <summary>
        /// The process events method
        /// </summary>
        /// <param name="eventList">
        /// a list of the events to be processed
        /// </param>
        public override void ProcessEvents(List<ProcessorEvent> eventList) {
            // Only non-clients act on the events. Kill events whose casualty is a Tower or Shrine
            // are cached for ProcessDestroyedUnits. Each non-reset SecondElapsedEvent adds one to
            // gameTime and every player's PlayerGameTime, but only while PlayersReadyGameRunning
            // is true.
            base.ProcessEvents(eventList);

            // Process events that lead to changes in unit/team stats:
            // kill/death/assist events
            // cs
            // point collection
            if (!MultiplayerSystem.IsClient) {
                foreach (ProcessorEvent processorEvent in eventList) {
                    KillEvent killEvent = processorEvent as KillEvent;
                    if (killEvent != null) {
                        if (killEvent.Casualty != null && (killEvent.Casualty is Tower || killEvent.Casualty is Shrine)) {
                            this.killedUnitsFromEvents.Add(killEvent.Casualty);
                        }
                    }
                    else {
                        SecondElapsedEvent secondElapsedEvent = processorEvent as SecondElapsedEvent;
                        if (secondElapsedEvent != null) {
                            if (secondElapsedEvent.IsResetEvent) {
                                this.gameTime = 0;
                            }
                            else {
                                if (this.PlayersReadyGameRunning) {
                                    this.gameTime++;
                                    foreach (var player in Program.RootScene.Players) {
                                        player.PlayerGameTime++;
                                    }

                                    // Overtime
                                    if (this.AttackStateNexusTurretTime - this.gameTime <= 0) {
                                        if (!this.notifiedOverTimeStart) {
                                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new PlaySoundEvent("Overtime"));
                                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new ShowEffectOnPlayersEvent("OvertimeEffect"));
                                            this.SendNotification("TimeOvertime", "msg_game_overtime_started", Color.Yellow, true);
                                            this.notifiedOverTimeStart = true;
                                        }
                                    }

                                    // Sudden Death
                                    if (this.MaximumGameTime - this.gameTime <= 0) {
                                        if (!this.notifiedSuddenDeathStart) {
                                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new PlaySoundEvent("SuddenDeath"));
                                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new ShowEffectOnPlayersEvent("SuddenDeathEffect"));
                                            this.SendNotification("TimeSuddendeath", "msg_game_suddendeath_started", Color.Yellow, true);
                                            this.notifiedSuddenDeathStart = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects every player with a GroupId other than -1 into one UnitGroup per id, keeping
        /// players in list order. It returns an empty dictionary when nobody is grouped.
        /// </summary>
        private Dictionary<int, UnitGroup> GetExistingGroups() {
            Dictionary<int, UnitGroup> groups = new Dictionary<int, UnitGroup>();
            foreach (BasePlayer player in Program.RootScene.Players) {
                if (player.GroupId != -1) {
                    if (!groups.ContainsKey(player.GroupId)) {
                        groups.Add(player.GroupId, new UnitGroup());
                    }

                    groups[player.GroupId].Units.Add(player);
                }
            }

            return groups;
        }

        /// <summary>
        /// Shares processNewPlayersTickDelay with ProcessNewPlayers. On each pass it dequeues one
        /// request and accepts that client for every existing player whose CharacterId matches; it
        /// never creates a player.
        /// </summary>
        private void ProcessNewPlayerForTvModeServer() {
            if (this.processNewPlayersTickDelay > 0) {
                this.processNewPlayersTickDelay--;
                return;
            }

            this.processNewPlayersTickDelay = 5;

            lock (this.playerDataToProcess) {
                if (this.playerDataToProcess.Count > 0) {
                    // Process players in in queue
                    KeyValuePair<GrainCharacterData, ClientData> moreData = this.playerDataToProcess.Dequeue();
                    foreach (BasePlayer player in Program.RootScene.Players) {
                        if (moreData.Key.CharacterId == player.CharacterData.CharacterId) {
                            MultiplayerSystem.Instance.AcceptClient(moreData.Value, player);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process new players, Redistribute when a new team is made
        /// </summary>
        protected void ProcessNewPlayers() {
            // Throttled: after each full pass the delay is set to 5, so the next five calls only
            // count down and the sixth one processes again. Each pass first disconnects all queued
            // duplicates, then admits at most one new player.
            if (this.processNewPlayersTickDelay > 0) {
                this.processNewPlayersTickDelay--;
                return;
            }
            
            this.processNewPlayersTickDelay = 5;
            lock (this.playerDataToProcess) {
                // remove old old ones FIRST!
                while (this.playerDataToProcessRemove.Count > 0) {
                    Log.Info("Removing the old duplicate player now");
                    // WIL FUCK WITH YOUR MIND, PLAYER HAS THE OLD OBJECT LINKED BUT CLIENT STILL HAS NEW :( lets try duying in hope that next login works :)... and we got bad sync afterwards so kick the player shortly...
                    MultiplayerSystem.Instance.PlayerDisconnected(this.playerDataToProcessRemove.Dequeue());
                }

                if (this.playerDataToProcess.Count > 0) {
                    // Process players in in queue
                    KeyValuePair<GrainCharacterData, ClientData> moreData = this.playerDataToProcess.Dequeue();
                    // RemoteAuthenticationData must be an EncryptedMPUserIdTokenData for the group
                    // casts; any other type makes the casts throw InvalidCastException.
                    long ownerId = ((EncryptedUserIdTokenData)moreData.Value.RemoteAuthenticationData).UserId;
                    int groupId = ((EncryptedMPUserIdTokenData)moreData.Value.RemoteAuthenticationData).GroupId;
                    int groupSize = ((EncryptedMPUserIdTokenData)moreData.Value.RemoteAuthenticationData).GroupSize;
                    Log.Info(LogCategory.Engine, 5, "Processing userId: " + ownerId + " groupId: " + groupId + " groupSize: " + groupSize);

                    // Per-team player counts and summed MatchmakingSkill are taken before the new
                    // player is added.
                    int[] counts = new int[EnumHelper.GetCount<UnitTeam>()];
                    float[] ratings = new float[EnumHelper.GetCount<UnitTeam>()];
                    foreach (BasePlayer existingPlayer in Program.RootScene.Players) {
                        counts[(int)existingPlayer.Team]++;
                        ratings[(int)existingPlayer.Team] += existingPlayer.MatchmakingSkill;
                    }

                    Dictionary<int, UnitGroup> groups = this.GetExistingGroups();
                    UnitTeam team = UnitTeam.Team0;

                    bool groupFoundTeam = false;
                    // A joiner goes to the team of the first listed member of its group if that
                    // team is below PlayersPerTeam. Otherwise it goes to the smaller team, and
                    // with equal sizes to the lower-rated team, ties and an empty game going to
                    // Team0.
                    if (groups.ContainsKey(groupId) && groups[groupId].Units.Count > 0) {
                        UnitTeam existingGroupTeam = groups[groupId].Units[0].Team;
                        if (counts[(int)existingGroupTeam] < this.PlayersPerTeam) {
                            team = existingGroupTeam;
                            groupFoundTeam = true;
                        }
                    }

                    if (!groupFoundTeam) {
                        if (counts[(int)UnitTeam.Team0] > counts[(int)UnitTeam.Team1]) {
                            team = UnitTeam.Team1;
                        }
                        else if (counts[(int)UnitTeam.Team0] < counts[(int)UnitTeam.Team1] || Program.RootScene.Players.Count <= 0) {
                            team = UnitTeam.Team0;
                        }
                        else {
                            // If team is same size, add player to team with lower rating.
                            team = ratings[(int)UnitTeam.Team0] <= ratings[(int)UnitTeam.Team1] ? UnitTeam.Team0 : UnitTeam.Team1;
                        }
                    }

                    // The request was already dequeued, so a missing character means it is dropped
                    // for good and the client is not accepted.
                    if (moreData.Key == null) {
                        Log.Info("Player " + ownerId + " is missing a Character data and will not be added to the game!");
                        return;
                    }

                    // The player and its titan are created directly on the chosen team, then take
                    // group, skill, account and medal data from the stored character.
                    BasePlayer player = BasePlayer.CreatePlayerAndTitan(CharacterData.CreateFromGrainData(moreData.Key), team);
                    player.GroupId = groupId;
                    player.MatchmakingSkill = moreData.Key.MatchmakingSkill;
                    player.AccountGold = moreData.Key.Gold;
                    player.VaultGold = moreData.Key.VaultGold;
                    player.WinStreak = moreData.Key.WinStreak;
                    player.EarlySupporter = moreData.Key.EarlySupporter;
                    player.LeaveCount = moreData.Key.LeaveCount;
                    player.Medal = (MedalCategory)moreData.Key.Medal;

                    // Registered with the distributor for experience, souls and gold, and with the
                    // object manager so that combat events can refer to it.
                    this.Distributor.AddUnit(player);

                    // needed by events that transmit combat data
                    MultiplayerSystem.Instance.ObjectManager.Register(player);
                    SoulcraftLevel level = Program.RootScene.Level;
                    player.NetworkOwnerId = ownerId;
                    player.ParentLevel = Program.RootScene.Level;

                    // Apply Name
                    player.Name = moreData.Key.DisplayName;
                    // An empty display name is replaced with a random player name.
                    if (player.Name.Equals(string.Empty)) {
                        player.Name = UnitHelper.GetRandomPlayerName();
                    }

                    Log.Info(LogCategory.Engine, 5, "Adding player " + player.Name + " for owner " + player.NetworkOwnerId);

                    player.LoadResources();
                    player.ResetToLevel();
                    player.JoinState = PlayerJoinState.ReadyToLoad;

                    // Computed before the new player is added to Players, so the count covers
                    // existing players only. Example: 3 existing players give (3 - 1) / 2 = 1; an
                    // empty game gives -1 / 2, which C# integer division truncates to 0.
                    int spawnPointId = (Program.RootScene.Players.Count - 1) / 2;
                    PlayerSpawnPoint spawnPoint = level.GetPlayerSpawnPoint(spawnPointId, (int)player.Team);
                    
                    player.Teleport(spawnPoint.Position, true);
                    player.Direction = spawnPoint.Direction;
                    player.SpawnPointId = spawnPointId;
                    
                    // The alternative player is added and placed at the same spawn point and
                    // direction as the player it belongs to.
                    if (player.AlternativePlayer != null) {
                        level.Add(player.AlternativePlayer);
                        player.AlternativePlayer.Teleport(spawnPoint.Position, true);
                        player.AlternativePlayer.Direction = spawnPoint.Direction;
                    }

                    level.Add(player);

                    // The client is accepted first, then a ClientConnectedEvent for its owner id
                    // is injected locally.
                    MultiplayerSystem.Instance.AcceptClient(moreData.Value, player);
                    
                    ClientConnectedEvent clientConnectedEvent = new ClientConnectedEvent(ownerId);
                    MultiplayerSystem.Instance.EventManager.InjectEvent(clientConnectedEvent);
                    
                    // The new player is not yet in Players, so only existing players' clients
                    // receive the create and reset events here. Known stat processors are
                    // broadcast so that each client's per-player stat processors stay aligned.
                    foreach (BasePlayer lPlayer in Program.RootScene.Players) {
                        ClientData client = MultiplayerSystem.Instance.GetClient(lPlayer.NetworkOwnerId);
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new CreateNewPlayerEvent(player), client);
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new ResetPlayerToLevelEvent(player), client);
                        if (level.PlayerStatProcessors.ContainsKey(lPlayer)) {
                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddPlayerStatProcessorEvent(lPlayer, level.PlayerStatProcessors[lPlayer]));
                        }
                    }

                    // Gold goes only to the new player's own client, while the distribution update
                    // and current game time go to everyone.
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerGoldEvent(player), MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId));
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new DistributionUpdateEvent());
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(new SetTimeEvent(this.gameTime)));
                    
                    // Added last, so the loops and the spawn index above leave the new player out.
                    Program.RootScene.Players.Add(player);
                }
            }
        }

        /// <summary>
        /// Called when [client character request].
        /// </summary>
        /// <param name="client">The client data of the requesting client.</param>
        /// <returns>
        /// returns true if the request was accepted
        /// </returns>
        public override bool HandleNewPlayer(ClientData client) {
            // Capacity counts both current players and requests still queued, so several joins
            // arriving before ProcessNewPlayers runs cannot exceed the limit between them.
            Log.Info(LogCategory.Engine, 5, "BaseInfiniteArenaGameMode.HandleNewPlayers called!");

            int playerChars = 0;
            lock (this.playerDataToProcess) {
               playerChars = Program.RootScene.Players.Count + this.playerDataToProcess.Count;
            }

            bool hasBeenAdded = false;

            // this is a really bad solution, because this sets state to multiple characters for same unuid!
            long ownerId = ((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId;
            // The player of the first connected client with the same UserId counts as a duplicate;
            // a duplicate reconnect is allowed past the player cap.
            BasePlayer duplicatePlayer = null;
            foreach (ClientData cli in MultiplayerSystem.Instance.GetClientList()) {
                if (ownerId == ((EncryptedUserIdTokenData)cli.RemoteAuthenticationData).UserId) {
                    duplicatePlayer = MultiplayerSystem.Instance.GetPlayer(cli);
                    break;
                }
            }

            // Example with PlayersPerTeam 2: once 4 players or queued requests exist, a new user
            // is refused and the instance manager status is refreshed, but a reconnect of a known
            // user is still queued.
            if (playerChars >= this.PlayersPerTeam * 2 && duplicatePlayer == null) {
                Log.Info("We already have too many players in the game");
                MultiplayerSystem.Instance.UpdateGameInstanceManagerPlayerStatus();
            }
            // We only add the player if duplicate reconnect, or if we dont have too many players in the game!
            else {
                // The character is looked up by owner id. When a duplicate exists, it is queued
                // for removal under the same lock and before the new request, so ProcessNewPlayers
                // removes it first.
                GrainCharacterData characterData = Characters.Get(ownerId, -1);

                // Without a character in the store, hasBeenAdded stays false and the request takes
                // the rejection path below.
                if (characterData != null) {
                    lock (this.playerDataToProcess) {
                        if (duplicatePlayer != null) {
                            Log.Info("Found a duplicate player, adding to removeQueue!");
                           this.playerDataToProcessRemove.Enqueue(duplicatePlayer);
                        }

                        this.playerDataToProcess.Enqueue(new KeyValuePair<GrainCharacterData, ClientData>(characterData, client));
                    }

                    hasBeenAdded = true;
                }
            }

            Log.Info(LogCategory.Engine, 5, "BaseInfiniteMode HandleNewPlayer result = " + hasBeenAdded);

            // Write the result
            if (hasBeenAdded) {
                // if there was sucess accepting the client, notify them
                using (MemoryStream positiveMemStream = new MemoryStream()) {
                    BinaryWriter concBw = new BinaryWriter(positiveMemStream);
                    concBw.Write(((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId);
                    // Returns true only when the request was queued; the player itself is created
                    // later by ProcessNewPlayers.
                    return hasBeenAdded;
                }
            }
            else {
                // reject the client
                using (MemoryStream rejectionMemStream = new MemoryStream()) {
                    BinaryWriter rejBw = new BinaryWriter(rejectionMemStream);
                    rejBw.Write(((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId);
                    return hasBeenAdded;
                }
            }
        }

        /// <summary>
        /// Refuses the change if another ready player on the same team already uses the same
        /// HeroEquipmentId; unready players and the other team are ignored. Otherwise the base
        /// class decides.
        /// </summary>
        public override bool CharacterChangeAllowed(CharacterData newChosen, BasePlayer affectedPlayer) {
            foreach (BasePlayer player in Program.RootScene.Players) {
                if (player != affectedPlayer && player.PlayerReady && player.Team == affectedPlayer.Team && player.CharacterData.HeroEquipmentId == newChosen.HeroEquipmentId) {
                    return false;
                }
            }
            
            return base.CharacterChangeAllowed(newChosen, affectedPlayer);
        }

        /// <summary>
        /// Calculates and updates the team balance buffs
        /// </summary>
        public override void UpdateTeamBalanceBuffs() {
            // Counts only ready players and gives the smaller team damage, health and scale stats
            // from the buff table. Example: 2 blue against 1 red gives tmpCount 1, so red gets the
            // row 0 values. Equal counts leave both lists empty, since they are cleared first.
            base.UpdateTeamBalanceBuffs();
            TeamBuffsBlue.Clear();
            TeamBuffsRed.Clear();

            int blueAmount = 0;
            int redAmount = 0;
            foreach (BasePlayer player in Program.RootScene.Players) {
                if (player.PlayerReady) {
                    if (player.Team == UnitTeam.Team0) {
                        blueAmount++;
                    }
                    else if (player.Team == UnitTeam.Team1) {
                        redAmount++;
                    }
                }
            }

            int tmpCount = blueAmount - redAmount; // tmp variable
            int playerCountDelta = Math.Abs(tmpCount);
            if (playerCountDelta != 0) {
                ScalingStat[] tmpStats = new ScalingStat[3];
                tmpStats[0] = new ScalingStat { StatType = StatType.Damage, Value = this.GetTeamDeltaDamageBuff(playerCountDelta) };
                tmpStats[1] = new ScalingStat { StatType = StatType.Health, Value = this.GetTeamDeltaHealthBuff(playerCountDelta) };
                tmpStats[2] = new ScalingStat { StatType = StatType.MeshScale, Value = this.GetTeamDeltaScaleBuff(playerCountDelta) };

                if (tmpCount > 0) {
                    for (int i = 0; i < tmpStats.Length; i++) {
                        TeamBuffsRed.Add(tmpStats[i]);
                    }
                }
                else {
                    for (int i = 0; i < tmpStats.Length; i++) {
                        TeamBuffsBlue.Add(tmpStats[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the team delta health buff.
        /// </summary>
        /// <param name="playerCountDelta">The player count delta.</param>
        /// <returns>
        /// the health buff (team unbalanced)
        /// </returns>
        protected float GetTeamDeltaHealthBuff(int playerCountDelta) {
            // first playerDelta is always 1, none value will be return at this point..
            if (playerCountDelta > 0 && playerCountDelta < this.PlayersPerTeam) {
                // Returns the row for this delta only when the delta is between 1 and
                // PlayersPerTeam - 1; any other delta gives 0. Example with PlayersPerTeam 2:
                // delta 1 reads row 0, delta 2 returns 0.
                return this.teamDeltaPlayerBuffValues[playerCountDelta - 1, 1];
            }

            return 0.0f;
        }

        /// <summary>
        /// Gets the team delta damage buff.
        /// </summary>
        /// <param name="playerCountDelta">The player count delta.</param>
        /// <returns>
        /// the damage buff (team unbalanced)
        /// </returns>
        protected float GetTeamDeltaDamageBuff(int playerCountDelta) {
            // first playerDelta is always 1, none value will be return at this point..
            if (playerCountDelta > 0 && playerCountDelta < this.PlayersPerTeam) {
                // Same range rule as the health buff, reading column 0.
                return this.teamDeltaPlayerBuffValues[playerCountDelta - 1, 0];
            }

            return 0.0f;
        }

        /// <summary>
        /// Gets the team delta scale buff.
        /// </summary>
        /// <param name="playerCountDelta">The player count delta.</param>
        /// <returns>
        /// the scale (size) buff (team unbalanced)
        /// </returns>
        protected float GetTeamDeltaScaleBuff(int playerCountDelta) {
            // first playerDelta is always 1, none value will be return at this point..
            if (playerCountDelta > 0 && playerCountDelta < this.PlayersPerTeam) {
                // Same range rule as the health buff, reading column 2.
                return this.teamDeltaPlayerBuffValues[playerCountDelta - 1, 2];
            }

            return 0.0f;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info) {
            base.LoadFromXml(node, info);
            // The table is recreated, so any row without a matching child element stays 0 rather
            // than keeping earlier values.
            this.teamDeltaPlayerBuffValues = new float[this.PlayersPerTeam, 3];
            XmlNode[] teamUnbalanceBuffNodes = node.GetAllChildren(TeamDeltaBuffKeyword);

            if (teamUnbalanceBuffNodes != null) {
                foreach (XmlNode teamUnbalanceBuffNode in teamUnbalanceBuffNodes) {
                    int number = 0;
                    // Number is parsed with the invariant culture and must not exceed
                    // PlayersPerTeam; it selects row Number - 1. Example: Number="1" with
                    // DamageBuff="0.5" sets row 0, column 0 to 0.5. A buff attribute that fails to
                    // parse leaves 0 in its cell, because float.TryParse sets its out value to 0
                    // on failure.
                    if (int.TryParse(
                        teamUnbalanceBuffNode.GetAttribute(NumberValueKeyword),
                        NumberStyles.Integer,
                        CultureInfo.InvariantCulture.NumberFormat,
                        out number) && number <= this.PlayersPerTeam) {
                        float.TryParse(
                            teamUnbalanceBuffNode.GetAttribute(DamageBuffValueKeyword),
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture.NumberFormat,
                            out this.teamDeltaPlayerBuffValues[number - 1, 0]);
                        float.TryParse(
                            teamUnbalanceBuffNode.GetAttribute(HealthBuffValueKeyword),
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture.NumberFormat,
                            out this.teamDeltaPlayerBuffValues[number - 1, 1]);
                        float.TryParse(
                            teamUnbalanceBuffNode.GetAttribute(SizeBuffValueKeyword),
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture.NumberFormat,
                            out this.teamDeltaPlayerBuffValues[number - 1, 2]);
                    }
                }
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
            XmlNode node = base.SaveToXml(parentNode, info);

            // Writes one child per table row, with Number i + 1 and all values in the invariant
            // culture, matching the format LoadFromXml reads back.
            for (int i = 0; i < this.PlayersPerTeam; i++) {
                XmlNode teamUnbalanceBuffNode = new XmlNode(TeamDeltaBuffKeyword);
                teamUnbalanceBuffNode.AddAttribute(NumberValueKeyword, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat));
                teamUnbalanceBuffNode.AddAttribute(DamageBuffValueKeyword, this.teamDeltaPlayerBuffValues[i, 0].ToString(CultureInfo.InvariantCulture.NumberFormat));
                teamUnbalanceBuffNode.AddAttribute(HealthBuffValueKeyword, this.teamDeltaPlayerBuffValues[i, 1].ToString(CultureInfo.InvariantCulture.NumberFormat));
                teamUnbalanceBuffNode.AddAttribute(SizeBuffValueKeyword, this.teamDeltaPlayerBuffValues[i, 2].ToString(CultureInfo.InvariantCulture.NumberFormat));
                node.AddChild(teamUnbalanceBuffNode);
            }

            return node;
        }
    }
}
