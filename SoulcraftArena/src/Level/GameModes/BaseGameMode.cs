/*
 * Holds one match's game-mode configuration and its recurring income rules. LoadFromXml reads a
 * GameMode node into five setting lists plus sound and buff values. ApplyGameModeSettings copies
 * those lists over the defaults in a GameModeSettings store, and the many read-only properties
 * query that store by enum key. On any peer that is not a client, Tick advances timers that grant
 * points, XP, souls and gold into the Distributor's state, and on a server it then queues network
 * events carrying that state. Every peer also runs the overridable team-buff update once per
 * accumulated second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.ContentSystem.Xml;
using Delta.Engine;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.GameModes
{
    /// <summary>
    /// Base for concrete modes, which override the virtual hooks. SaveToXml writes a child named
    /// GameModeKeyword, and Load(XmlNode) reads that same child back, so the two stay symmetric.
    /// </summary>
    public class BaseGameMode : BaseProcessor, IXmlSavable
    {
        public const string GameModeFileKeyword = "GameModeFile";
        /// <summary>
        /// Name of the child element that Load(XmlNode) looks up and SaveToXml creates, so both
        /// directions depend on this one string.
        /// </summary>
        public const string GameModeKeyword = "GameMode";
        /// <summary>
        /// Attribute names on the GameMode element. LoadFromXml reads and SaveToXml writes the same
        /// strings, so renaming one changes the file format in both directions.
        /// </summary>
        private const string LevelFileProperty = "LevelFile";
        private const string NameProperty = "GameModeName";
        private const string MiniMapImageProperty = "MiniMapImage";
        private const string MiniMapMarginProperty = "MinimapMargin";
        /// <summary>
        /// Names of the five setting-list nodes, passed unchanged to ListFromXml when loading and
        /// ListToXml when saving.
        /// </summary>
        private const string GameModeScaleSettingsProperty = "ScaleSettings";
        private const string GameModeFlagSettingsProperty = "FlagSettings";
        private const string GameModeTypeListSettingsProperty = "TypeListSettings";
        private const string GameModeLongListSettingsProperty = "ValueListSettings";
        private const string GameModeFloatListSettingsProperty = "FloatListSettings";
        /// <summary>
        /// Child element names. Each child carries a Name attribute, and the MusicFile and
        /// SoulSoundFile children also carry a Volume attribute.
        /// </summary>
        private const string MusicFileProperty = "MusicFile";
        private const string WinMusicFileProperty = "WinMusicFile";
        private const string LoseMusicFileProperty = "LoseMusicFile";
        private const string SoulSoundProperty = "SoulSoundFile";
        /// <summary>
        /// Attribute names used inside those child elements.
        /// </summary>
        private const string VolumeKeyWord = "Volume";
        private const string NameKeyWord = "Name";
        private const string InCombatBuffKeyWord = "InCombatBuff";
        private const string TowerInCombatBuffKeyWord = "TowerInCombatBuff";
        private const string ValueKeyWord = "Value";
        private const string DurationKeyWord = "Duration";
        private const string StartingSoulsKeyWord = "StartingSouls";

        /// <summary>
        /// Live store that every stat property reads at call time. The constructor fills it with
        /// defaults, and ApplyGameModeSettings overwrites it entry by entry.
        /// </summary>
        public GameModeSettings GameModeSettings;

        /// <summary>
        /// Overrides as loaded from XML, each pairing an enum key with a value. They change
        /// GameModeSettings only for the keys they contain, and only once ApplyGameModeSettings
        /// runs.
        /// </summary>
        public List<GameModeFlagSetting> FlagSettings;
        public List<GameModeScaleSetting> ScaleSettings;
        public List<GameModeTypeListSetting> TypeListSettings;
        public List<GameModeLongListSetting> LongListSettings;
        public List<GameModeFloatListSetting> FloatListSettings;

        private bool playersReadyGameRunning;

        /// <summary>
        /// Sound names read from the MusicFile, WinMusicFile and LoseMusicFile children.
        /// MusicVolume is taken from the MusicFile child alone.
        /// </summary>
        public string MusicName;
        public string WinMusicName;
        public string LoseMusicName;
        public float MusicVolume;

        public string SoulSoundName;
        public float SoulSoundVolume;

        /// <summary>
        /// Filled only when an InCombatBuff node exists, so without one they keep their earlier
        /// values (zero on a new instance).
        /// </summary>
        public float InCombatBuffValue;
        public float InCombatBuffDuration;

        public string GameModeName { get; set; }

        public string LevelFileName { get; set; }

        public string MiniMapMaterialName { get; set; }

        public Margin MiniMapMargin { get; set; }

        public bool PlayersReadyGameRunning
        {
            get { return playersReadyGameRunning; }
            set { playersReadyGameRunning = value; }
        }

        /// <summary>
        /// Fixed at 24 in the base class; subclasses can override it.
        /// </summary>
        public virtual int RoundsBeforeShutdown
        {
            get
            {
                return 24;
            }
        }

        /// <summary>
        /// Each stat property reads GameModeSettings on every access, so it reflects whatever
        /// ApplyGameModeSettings last wrote. Integer properties truncate the stored float, for
        /// example 9.7 becomes 9.
        /// </summary>
        public int PlayerStartLevel
        {
            get { return (int)GameModeSettings.GetStat(GameModeScaleProperties.PlayerStartLevel); }
        }

        public int PlayerMaxLevel
        {
            get { return (int)GameModeSettings.GetStat(GameModeScaleProperties.PlayerMaxLevel); }
        }

        public float RespawnTime
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.DeathTimeFlat); }
        }

        public float RespawnTimePerLevel
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.DeathTimePerLevel); }
        }

        public float GoldForRespawn
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.GoldForRespawn); }
        }

        public float GoldForRespawnPerLevel
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.GoldForRespawnPerLevel); }
        }

        /// <summary>
        /// Array-valued stats come from LongListSettings and FloatListSettings entries, which
        /// ApplyGameModeSettings converts to arrays before storing them.
        /// </summary>
        public long[] XPTable
        {
            get { return GameModeSettings.GetStat(GameModeLongListProperties.XPTable); }
        }

        public long[] XPBoostTable
        {
            get { return GameModeSettings.GetStat(GameModeLongListProperties.XPBoostTable); }
        }

        public float[] RelativeTeamFactorTable
        {
            get { return GameModeSettings.GetStat(GameModeFloatListProperties.RelativeTeamFactorTable); }
        }

        /// <summary>
        /// Cast to long here, while Tick casts the same stat to int when granting XP.
        /// </summary>
        public long XPGlobalPerTick
        {
            get { return (long)GameModeSettings.GetStat(GameModeScaleProperties.XPGlobalPerTick); }
        }

        public float XPGlobalSecondsPerTick
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.XPGlobalTickTime); }
        }

        public float XPScaler
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.XPRewardScaler); }
        }

        public float SoulScaler
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.SoulRewardScaler); }
        }

        public float StartSouls
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.StartingSouls); }
        }

        public float StartGold
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.StartingGold); }
        }

        /// <summary>
        /// Set only from the TowerInCombatBuff node in LoadFromXml: Value feeds the regeneration
        /// and Duration feeds the delay.
        /// </summary>
        public float TowerOutOfCombatDelay { get; protected set; }
        public float TowerOutOfCombatRegeneration { get; protected set; }

        public int SoulGlobalPerTick
        {
            get { return (int)GameModeSettings.GetStat(GameModeScaleProperties.SoulGlobalPerTick); }
        }

        private float SoulGlobalSecondsPerTick
        {
            get { return GameModeSettings.GetStat(GameModeScaleProperties.SoulGlobalTickTime); }
        }

        public bool SharedTeamXP
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.SharedTeamXP); }
        }

        public bool SharedTeamSouls
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.SharedTeamSouls); }
        }

        public bool SharedTeamKills
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.SharedTeamKills); }
        }

        public int MaxMinionsPerTeam
        {
            get { return (int)GameModeSettings.GetStat(GameModeScaleProperties.MinionsMaxPerTeam); }
        }

        public bool AutoBalanceTeams
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.AutoBalancePlayerCount); }
        }

        public bool EnablePlayerKillMessages
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.EnablePlayerKillMessages); }
        }

        public bool EnableTowerKillMessages
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.EnableTowerKillMessages); }
        }

        public bool EnableShrineAttackMessages
        {
            get { return GameModeSettings.GetStat(GameModeFlagProperties.EnableShrineAttackMessages); }
        }

        public float DistributionRadius
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.DistributionRadius);
            }
        }

        public float AttackStateOuterTurretTime
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.AttackStateOuterTurretTime);
            }
        }

        public float AttackStateMiddleTurretTime
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.AttackStateMiddleTurretTime);
            }
        }

        public float AttackStateNexusTurretTime
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.AttackStateNexusTurretTime);
            }
        }

        public float MaximumGameTime
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.MaximumGameTime);
            }
        }

        public float BaseLaneCreepXp
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BaseLaneCreepXp);
            }
        }

        public float BaseJungleCreepXp
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BaseJungleCreepXp);
            }
        }

        public float BasePlayerXp
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BasePlayerXp);
            }
        }

        public float BaseLaneCreepSoul
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BaseLaneCreepSoul);
            }
        }

        public float BaseJungleCreepSoul
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BaseJungleCreepSoul);
            }
        }

        public float BasePlayerSoul
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.BasePlayerSoul);
            }
        }

        public float PrimaryLaneDamagePerInhibitor
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PrimaryLaneDamagePerInhibitor);
            }
        }

        public float PrimaryLaneHealthPerInhibitor
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PrimaryLaneHealthPerInhibitor);
            }
        }

        public float PrimaryLaneMeshScalePerInhibitor
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PrimaryLaneMeshScalePerInhibitor);
            }
        }

        public float PrimaryLaneMovementSpeedPerInhibitor
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PrimaryLaneMovementSpeedPerInhibitor);
            }
        }

        public float TitanSkillCooldownMultiplier
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.TitanCooldownMultiplier);
            }
        }

        public float OvertimeRespawnMultiplier
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PlayerRespawnOvertimeMultiplier);
            }
        }

        public float SuddenDeathRespawnMultiplier
        {
            get
            {
                return GameModeSettings.GetStat(GameModeScaleProperties.PlayerRespawnSuddenDeathMultiplier);
            }
        }

        public int XpBoostGold
        {
            get
            {
                return (int)GameModeSettings.GetStat(GameModeScaleProperties.XPBoostGold);
            }
        }

        /// <summary>
        /// Tick dereferences this whenever an XP, soul or gold grant fires, so it must be assigned
        /// before Tick runs with any positive per-tick amount.
        /// </summary>
        public BaseDistributor Distributor { get; set; }

        /// <summary>
        /// Per-team counts held for subclasses; nothing in this class reads or writes the array.
        /// </summary>
        public int[] PrimaryLaneTeamBonusCount { get; set; }

        /// <summary>
        /// Exposes gameTime, which this class never changes; subclasses keep it current.
        /// </summary>
        public int TotalGameTime
        {
            get { return gameTime; }
        }

        protected int gameTime;
        /// <summary>
        /// Seconds accumulated toward the next grant of each global income. Tick subtracts one
        /// interval instead of zeroing, so leftover time carries into the next cycle.
        /// </summary>
        protected float currentXpTickTimer;
        protected float currentSoulTickTimer;
        protected float currentGoldTickTimer;
        protected float currentPointTickTimer;

        /// <summary>
        /// Seconds since the last team-buff update, carried over in the same way as the income
        /// timers.
        /// </summary>
        private float teamBuffsUpdateElapsed;

        /// <summary>
        /// Per-team buff lists, served by GetTeamMultipliers: Team0 gets the Blue list and Team1
        /// gets the Red list.
        /// </summary>
        public IList<ScalingStat> TeamBuffsBlue;

        public IList<ScalingStat> TeamBuffsRed;

        /// <summary>
        /// Virtual so subclasses can supply their own spawn-point storage; entries are ordered by
        /// their integer key.
        /// </summary>
        public virtual SortedList<int, TowerSpawnPointEntity> TowerSpawnPoints { get; set; }

        /// <summary>
        /// Delegates with an empty level name, which Load() would later pass on as the source to
        /// load.
        /// </summary>
        public BaseGameMode()
            : this("")
        { }

        public BaseGameMode(string levelName)
        {
            LevelFileName = levelName;

            // The lists must exist before ApplyGameModeSettings, because it iterates all five.
            // While they are empty, that call leaves the defaults untouched.
            TypeListSettings = new List<GameModeTypeListSetting>();
            LongListSettings = new List<GameModeLongListSetting>();
            FloatListSettings = new List<GameModeFloatListSetting>();
            FlagSettings = new List<GameModeFlagSetting>();
            ScaleSettings = new List<GameModeScaleSetting>();

            // Defaults are set first, so any key not named in the XML lists keeps its default
            // value.
            GameModeSettings = new GameModeSettings();
            GameModeSettings.ResetToDefaultValues();
            ApplyGameModeSettings();

            // Both lists start empty; only UpdateTeamBalanceBuffs overrides in subclasses fill
            // them.
            TeamBuffsBlue = new List<ScalingStat>();
            TeamBuffsRed = new List<ScalingStat>();
        }

        /// <summary>
        /// Per-frame update. Host-side income grants run on any peer that is not a client; the
        /// team-buff timer below runs on every peer.
        /// </summary>
        public virtual void Tick()
        {
            // stats update
            if (!MultiplayerSystem.IsClient)
            {
                // Becomes true when any grant fires or once per second, and then decides whether a
                // server queues update events.
                bool sendUpdate = false;

                // Points are granted only when the point-system flag is on and the per-tick amount
                // is positive.
                if (GameModeSettings.GetStat(GameModeFlagProperties.EnablePointSystem))
                {
                    int pointsPerTick = (int)GameModeSettings.GetStat(GameModeScaleProperties.PointsGlobalPerTick);
                    if (pointsPerTick > 0)
                    {
                        // Worked example: with TickDelta 0.016 and an interval of 1, the timer
                        // passes 1 after 63 frames (1.008), fires once and keeps 0.008. The strict
                        // greater-than means a value exactly equal to the interval waits one more
                        // frame, and a frame grants at most once.
                        currentPointTickTimer += Time.TickDelta;
                        if (currentPointTickTimer > GameModeSettings.GetStat(GameModeScaleProperties.PointsGlobalTickTime))
                        {
                            currentPointTickTimer -= GameModeSettings.GetStat(GameModeScaleProperties.PointsGlobalTickTime);
                            foreach (BasePlayer player in Program.RootScene.Players)
                            {
                                player.GamePoints += pointsPerTick;
                            }
                        }
                    }
                }

                // Same timer pattern as points. Each unit in the XP list, plus both team totals,
                // gains xpPerTick per grant.
                int xpPerTick = (int)GameModeSettings.GetStat(GameModeScaleProperties.XPGlobalPerTick);
                if (xpPerTick > 0)
                {
                    currentXpTickTimer += Time.TickDelta;
                    if (currentXpTickTimer > GameModeSettings.GetStat(GameModeScaleProperties.XPGlobalTickTime))
                    {
                        currentXpTickTimer -= GameModeSettings.GetStat(GameModeScaleProperties.XPGlobalTickTime);

                        // Keys are copied into a separate list first, so the value writes below do
                        // not happen while the key collection itself is being enumerated.
                        List<BaseUnit> allUnits = new List<BaseUnit>();
                        foreach (BaseUnit unit in Distributor.DistributionState.UnitExpList.Keys)
                        {
                            allUnits.Add(unit);
                        }
                        foreach (BaseUnit unit in allUnits)
                        {
                            Distributor.DistributionState.UnitExpList[unit] += xpPerTick;
                        }
                        // Team totals at indices 1 and 2 each gain the flat amount once per grant,
                        // regardless of how many units there are.
                        Distributor.DistributionState.TeamExp[1] += xpPerTick;
                        Distributor.DistributionState.TeamExp[2] += xpPerTick;
                        sendUpdate = true;
                    }
                }

                // Soul grant uses the same timing as XP.
                int soulPerTick = (int)GameModeSettings.GetStat(GameModeScaleProperties.SoulGlobalPerTick);
                if (soulPerTick > 0)
                {
                    currentSoulTickTimer += Time.TickDelta;
                    if (currentSoulTickTimer > GameModeSettings.GetStat(GameModeScaleProperties.SoulGlobalTickTime))
                    {
                        currentSoulTickTimer -= GameModeSettings.GetStat(GameModeScaleProperties.SoulGlobalTickTime);

                        // The units credited are taken from the keys of the XP list, and their
                        // amounts are added in UnitSoulList.
                        List<BaseUnit> allUnits = new List<BaseUnit>();
                        foreach (BaseUnit unit in Distributor.DistributionState.UnitExpList.Keys)
                        {
                            allUnits.Add(unit);
                        }
                        foreach (BaseUnit unit in allUnits)
                        {
                            Distributor.DistributionState.UnitSoulList[unit] += soulPerTick;
                        }
                        Distributor.DistributionState.TeamSoul[1] += soulPerTick;
                        Distributor.DistributionState.TeamSoul[2] += soulPerTick;
                        sendUpdate = true;
                    }
                }

                // Gold grant follows the same pattern, but both the units and the values come from
                // UnitGoldList.
                int goldPerTick = (int)GameModeSettings.GetStat(GameModeScaleProperties.GoldGlobalPerTick);
                if (goldPerTick > 0)
                {
                    currentGoldTickTimer += Time.TickDelta;
                    if (currentGoldTickTimer > GameModeSettings.GetStat(GameModeScaleProperties.GoldGlobalTickTime))
                    {
                        currentGoldTickTimer -= GameModeSettings.GetStat(GameModeScaleProperties.GoldGlobalTickTime);

                        List<BaseUnit> allUnits = new List<BaseUnit>();
                        foreach (BaseUnit unit in Distributor.DistributionState.UnitGoldList.Keys)
                        {
                            allUnits.Add(unit);
                        }
                        foreach (BaseUnit unit in allUnits)
                        {
                            Distributor.DistributionState.UnitGoldList[unit] += goldPerTick;
                        }
                        Distributor.DistributionState.TeamGold[1] += goldPerTick;
                        Distributor.DistributionState.TeamGold[2] += goldPerTick;
                        sendUpdate = true;
                    }
                }

                // Forces a send at least once per second even when no grant fired this frame.
                if (Time.EverySecond)
                {
                    sendUpdate = true;
                }

                // Only a server queues events. A peer that is neither client nor server still
                // applies the grants locally but sends nothing.
                if (sendUpdate && MultiplayerSystem.IsServer)
                {
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new DistributionUpdateEvent());
                    // Without a loaded level, only the distribution event goes out. With one, a
                    // stat-processor event is queued for each player that has an entry in the
                    // level's table.
                    if (Program.RootScene.Level != null)
                    {
                        foreach (BasePlayer player in Program.RootScene.Players)
                        {
                            if (Program.RootScene.Level.PlayerStatProcessors.ContainsKey(player))
                            {
                                MultiplayerSystem.Instance.EventManager.AddSendEvent(
                                    new AddPlayerStatProcessorEvent(player,
                                        Program.RootScene.Level.PlayerStatProcessors[player]));
                            }
                        }
                    }
                }
            }

            // Worked example: accumulated 1.02 s triggers one update and leaves 0.02 s. Even after
            // a long frame, at most one update runs per Tick.
            teamBuffsUpdateElapsed += Time.TickDelta;
            if (teamBuffsUpdateElapsed >= 1f)
            {
                UpdateTeamBalanceBuffs();
                teamBuffsUpdateElapsed = teamBuffsUpdateElapsed - 1f;
            }
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void ResetGame()
        {
        }

        /// <summary>
        /// Uses LevelFileName as the game-mode source, so that property must be set first.
        /// </summary>
        public void Load()
        {
            Load(LevelFileName);
        }

        public void Load(string gameModeName)
        {
            // A name ending in ".xml" or containing either slash is treated as a file path, for
            // example "Modes/Arena.xml". Any other name, such as "4v4InfiniteGameMode", goes
            // through XmlContent as a content name.
            if (gameModeName.EndsWith(".xml") || gameModeName.Contains("/") || gameModeName.Contains("\\"))
            {
                XmlNode node = XmlNode.LoadFile(gameModeName);
                Load(node);
            }
            else
            {
                XmlContent content = new XmlContent(gameModeName);
                Load(content.XmlData);
            }
        }

        /// <summary>
        /// Expects a root node whose child named GameModeKeyword holds the data.
        /// </summary>
        public virtual void Load(XmlNode node)
        {
            XmlInfo info = new XmlInfo(node);
            LoadFromXml(node.GetChild(GameModeKeyword), info);
            // Applied right after reading so the new lists take effect. GameModeSettings is not
            // reset here, so keys missing from the new lists keep values from earlier loads.
            ApplyGameModeSettings();
        }

        /// <summary>
        /// Registers the three XML-named sounds plus a fixed set of result and announcer sound
        /// names with the preloader.
        /// </summary>
        public virtual void GetPreloadData(BasePreloadData data)
        {
            data.AddSound(WinMusicName);
            data.AddSound(LoseMusicName);
            data.AddSound(SoulSoundName);
            data.AddSound("Defeat");
            data.AddSound("Victory");

            data.AddSound("Aced");
            data.AddSound("AllyKilled");
            data.AddSound("DoubleKill");
            data.AddSound("EnemyKilled");
            data.AddSound("Executed");
            data.AddSound("InhibitorDestroyed");
            data.AddSound("InhibitorLost");
            data.AddSound("InhibitorUnderAttack");
            data.AddSound("Overtime");
            data.AddSound("OvertimeStartingSoon");
            data.AddSound("QuadraKill");
            data.AddSound("SuddenDeath");
            data.AddSound("SuddenDeathStartingSoon");
            data.AddSound("TowerDestroyed");
            data.AddSound("TowerLost");
            data.AddSound("TowerUnderAttack");
            data.AddSound("TripleKill");
            data.AddSound("Welcome");
            data.AddSound("YouWereKilled");
        }

        /// <summary>
        /// Each setting's enum key, cast to int, indexes the store's arrays. When two entries share
        /// a key, the later one in the list wins.
        /// </summary>
        public virtual void ApplyGameModeSettings()
        {
            foreach (GameModeFlagSetting setting in FlagSettings)
            {
                GameModeSettings.SettingValues[(int)setting.SettingValue] = setting.Value;
            }
            foreach (GameModeScaleSetting setting in ScaleSettings)
            {
                GameModeSettings.StatValues[(int)setting.SettingValue] = setting.Value;
            }
            // Type lists are unwrapped from TypeWrapper to plain Type values before being stored
            // as an array.
            foreach (GameModeTypeListSetting setting in TypeListSettings)
            {
                List<Type> settingList = new List<Type>();
                foreach (TypeWrapper type in setting.Value)
                {
                    settingList.Add(type.Value);
                }
                GameModeSettings.TypeListSettings[(int)setting.SettingValue] = settingList.ToArray();
            }
            foreach (GameModeLongListSetting setting in LongListSettings)
            {
                GameModeSettings.LongListSettings[(int)setting.SettingValue] = setting.Value.ToArray();
            }
            foreach (GameModeFloatListSetting setting in FloatListSettings)
            {
                GameModeSettings.FloatListSettings[(int)setting.SettingValue] = setting.Value.ToArray();
            }
        }

        /// <summary>
        /// Returns false by default; subclasses that accept joining clients override it.
        /// </summary>
        public virtual bool HandleNewPlayer(ClientData client)
        {
            return false;
        }

        /// <summary>
        /// Forwards the chosen id to the local player's own character on the multiplayer instance.
        /// </summary>
        public virtual void ReChooseCharacter(int characterId)
        { 
            MultiplayerSystem.Instance.OwnCharacter.SetNewCharacterDataAndUpdate(characterId);
        }

        /// <summary>
        /// Allows every change by default; subclasses can restrict it.
        /// </summary>
        public virtual bool CharacterChangeAllowed(CharacterData newChosen, BasePlayer affectedPlayer)
        {
            return true;
        }

        /// <summary>
        /// Resets HUD timers only when the override scene is a GameScene that has a HUD; otherwise
        /// it does nothing.
        /// </summary>
        public virtual void PrepareLevelStart(bool isSecondPlayerJoining = false)
        {
            GameScene gameScene = Program.OverrideScene as GameScene;
            if(gameScene != null && gameScene.PlayerHud != null)
            {
                gameScene.PlayerHud.ResetTimers();
            }
        }

        /// <summary>
        /// Calculates the Buffs of both teams.
        /// </summary>
        public virtual void UpdateTeamBalanceBuffs()
        { 
        }

        /// <summary>
        /// Maps a team to its buff list. Any team other than Team0 or Team1 receives a fresh empty
        /// list on each call, so items added to that list are not kept.
        /// </summary>
        public IList<ScalingStat> GetTeamMultipliers(UnitTeam team)
        {
            if(team == UnitTeam.Team0)
            {
                return TeamBuffsBlue;
            }
            else if(team == UnitTeam.Team1)
            {
                return TeamBuffsRed;
            }
            return new List<ScalingStat>();
        }

        // Dummy
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        // Dummy
        public void SetIdentifier(int identifier)
        {

        }

        /// <summary>
        /// Replaces this object's fields from a GameMode node. The setting lists are replaced
        /// wholesale, not merged. The music and soul-sound children are read without a null check,
        /// while both buff nodes are optional.
        /// </summary>
        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            GameModeName = node.GetAttribute(NameProperty, false);
            LevelFileName = node.GetAttribute(LevelFileProperty, false);

            MiniMapMaterialName = node.GetAttribute(MiniMapImageProperty, false);
            // Parsed with the invariant number format, so "." is the decimal separator in every
            // locale, matching how SaveToXml writes it.
            MiniMapMargin = Margin.Parse(node.GetAttribute(MiniMapMarginProperty, false), CultureInfo.InvariantCulture.NumberFormat);

            // ListFromXml's result is cast to List, so the five fields stay concrete List
            // instances.
            FlagSettings = (List<GameModeFlagSetting>)info.ListFromXml<GameModeFlagSetting>(node, GameModeFlagSettingsProperty);
            ScaleSettings = (List<GameModeScaleSetting>)info.ListFromXml<GameModeScaleSetting>(node, GameModeScaleSettingsProperty);
            TypeListSettings = (List<GameModeTypeListSetting>)info.ListFromXml<GameModeTypeListSetting>(node, GameModeTypeListSettingsProperty);
            LongListSettings = (List<GameModeLongListSetting>)info.ListFromXml<GameModeLongListSetting>(node, GameModeLongListSettingsProperty);
            FloatListSettings = (List<GameModeFloatListSetting>)info.ListFromXml<GameModeFloatListSetting>(node, GameModeFloatListSettingsProperty);

            // Win and lose music carry only a Name. Volume is read from the MusicFile child alone.
            XmlNode musicFileNode = node.GetChild(MusicFileProperty);
            MusicName = musicFileNode.GetAttribute(NameKeyWord);

            XmlNode winMusicFileNode = node.GetChild(WinMusicFileProperty);
            WinMusicName = winMusicFileNode.GetAttribute(NameKeyWord);

            XmlNode loseMusicFileNode = node.GetChild(LoseMusicFileProperty);
            LoseMusicName = loseMusicFileNode.GetAttribute(NameKeyWord);

            // float.Parse throws FormatException on malformed text such as "0,8"; the invariant
            // format expects "0.8".
            MusicVolume = float.Parse(musicFileNode.GetAttribute(VolumeKeyWord), CultureInfo.InvariantCulture.NumberFormat);

            XmlNode soulSound = node.GetChild(SoulSoundProperty);
            SoulSoundName = soulSound.GetAttribute(NameKeyWord);
            SoulSoundVolume = float.Parse(soulSound.GetAttribute(VolumeKeyWord), CultureInfo.InvariantCulture.NumberFormat);

            // When this node is absent, both in-combat fields keep their previous values.
            XmlNode inCombatBuffNode = node.GetChild(InCombatBuffKeyWord);
            if(inCombatBuffNode != null)
            {
                InCombatBuffValue = float.Parse(inCombatBuffNode.GetAttribute(ValueKeyWord), CultureInfo.InvariantCulture.NumberFormat);
                InCombatBuffDuration = float.Parse(inCombatBuffNode.GetAttribute(DurationKeyWord), CultureInfo.InvariantCulture.NumberFormat);
            }

            // Tolerant parsing: an unparsable Value or Duration yields 0 instead of throwing. If
            // the whole node is absent, both tower properties keep their previous values.
            XmlNode towerInCombatBuffNode = node.GetChild(TowerInCombatBuffKeyWord);

            if (towerInCombatBuffNode != null)
            {
                float regen;

                // NumberStyles.Float accepts forms such as "2.5", "-1" or "1e1" under the
                // invariant culture.
                if (float.TryParse(towerInCombatBuffNode.GetAttribute(ValueKeyWord),
                    NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out regen))
                {
                    TowerOutOfCombatRegeneration = regen;
                }
                else
                {
                    TowerOutOfCombatRegeneration = 0;
                }

                float delay;
                if (float.TryParse(towerInCombatBuffNode.GetAttribute(DurationKeyWord),
                    NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out delay))
                {
                    TowerOutOfCombatDelay = delay;
                }
                else
                {
                    TowerOutOfCombatDelay = 0;
                }
            }
        }

        /// <summary>
        /// Writes the same layout that LoadFromXml reads. The optional buff children are always
        /// written, so a saved file always contains them. Only the XML setting lists are saved, not
        /// the defaults held in GameModeSettings.
        /// </summary>
        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Creates the GameModeKeyword child under parentNode, which Load(XmlNode) expects to
            // find.
            XmlNode node = info.SaveToXml<BaseGameMode>(parentNode, GameModeKeyword, this);
            node.AddAttribute(NameProperty, GameModeName);
            node.AddAttribute(LevelFileProperty, LevelFileName);

            node.AddAttribute(MiniMapImageProperty, MiniMapMaterialName);
            node.AddAttribute(MiniMapMarginProperty, MiniMapMargin.ToString(CultureInfo.InvariantCulture.NumberFormat));

            // Each list is written under the same node name that LoadFromXml reads it from.
            info.ListToXml<GameModeFlagSetting>(node, GameModeFlagSettingsProperty, FlagSettings);
            info.ListToXml<GameModeScaleSetting>(node, GameModeScaleSettingsProperty, ScaleSettings);
            info.ListToXml<GameModeTypeListSetting>(node, GameModeTypeListSettingsProperty, TypeListSettings);
            info.ListToXml<GameModeLongListSetting>(node, GameModeLongListSettingsProperty, LongListSettings);
            info.ListToXml<GameModeFloatListSetting>(node, GameModeFloatListSettingsProperty, FloatListSettings);

            XmlNode musicFileNode = node.AddChild(MusicFileProperty);
            musicFileNode.AddAttribute(NameKeyWord, MusicName);
            musicFileNode.AddAttribute(VolumeKeyWord, MusicVolume.ToString(CultureInfo.InvariantCulture.NumberFormat));

            XmlNode winMusicFileNode = node.AddChild(WinMusicFileProperty);
            winMusicFileNode.AddAttribute(NameKeyWord, WinMusicName);

            XmlNode loseMusicFileNode = node.AddChild(LoseMusicFileProperty);
            loseMusicFileNode.AddAttribute(NameKeyWord, LoseMusicName);

            XmlNode soulSoundNode = node.AddChild(SoulSoundProperty);
            soulSoundNode.AddAttribute(NameKeyWord, SoulSoundName);
            soulSoundNode.AddAttribute(VolumeKeyWord, SoulSoundVolume.ToString(CultureInfo.InvariantCulture.NumberFormat));

            // The values come from the fields, so any zeros left after loading a file without
            // these nodes are written out explicitly.
            XmlNode inCombatBuffNode = node.AddChild(InCombatBuffKeyWord);
            inCombatBuffNode.AddAttribute(ValueKeyWord, InCombatBuffValue.ToString(CultureInfo.InvariantCulture.NumberFormat));
            inCombatBuffNode.AddAttribute(DurationKeyWord, InCombatBuffDuration.ToString(CultureInfo.InvariantCulture.NumberFormat));

            XmlNode towerInCombatBuffNode = node.AddChild(TowerInCombatBuffKeyWord);
            towerInCombatBuffNode.AddAttribute(ValueKeyWord, TowerOutOfCombatRegeneration.ToString(CultureInfo.InvariantCulture.NumberFormat));
            towerInCombatBuffNode.AddAttribute(DurationKeyWord, TowerOutOfCombatDelay.ToString(CultureInfo.InvariantCulture.NumberFormat));

            return node;
        }

        /// <summary>
        /// Maps a matchmaking mode to an InfiniteArenaGameMode built from an integer argument and a
        /// content name. Several modes share the same construction.
        /// </summary>
        public static BaseGameMode CreateGameModeFromMatchmakingMode(MatchmakingGameMode mode)
        {
            if(mode == MatchmakingGameMode.INFINITEArena4v4)
            {
                return new InfiniteArenaGameMode(5, "4v4InfiniteGameMode");
            }
            else if(mode == MatchmakingGameMode.INFINITEArena2v2)
            {
                return new InfiniteArenaGameMode(2, "2v2InfiniteGameMode");
            }
            else if(mode == MatchmakingGameMode.ModernTDM || mode == MatchmakingGameMode.QUICKEvent4v4 || mode == MatchmakingGameMode.QUICKEvent2v4)
            {
                return new InfiniteArenaGameMode(3, "2v2InfiniteGameMode");
            }
            else if(mode == MatchmakingGameMode.INFINITEArena4v4mirror)
            {
                return new InfiniteArenaGameMode(5, "4v4InfiniteGameMode");
            }
            else
            {
                // Any unlisted mode throws, with the mode's name in the message.
                throw new NotSupportedException("GameMode " + mode);
            }
        }

        /// <summary>
        /// On a server, queues a network event carrying the raw text. In single-player, the text is
        /// localized and shown on the local HUD directly. On a client, nothing happens.
        /// </summary>
        protected void SendNotification(string iconName, string text, Color fontColor, bool important)
        {
            if (MultiplayerSystem.IsServer)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new NotificationMessageEvent(iconName, text, fontColor, important));
            }
            else if (MultiplayerSystem.IsSingle)
            {
                // Only a GameScene has a HUD to show this on; any other override scene is skipped.
                GameScene gameScene = Program.OverrideScene as GameScene;
                if (gameScene != null)
                {
                    gameScene.PlayerHud.ActivateTalk("", iconName, Localization.Get(text), fontColor, important);
                }
            }
        }

        /// <summary>
        /// Convenience overload with no right-hand material and a duration of 5.
        /// </summary>
        public void SendGlobalNotification(string message, string leftMaterialName)
        {
            SendGlobalNotification(message, leftMaterialName, "", 5);
        }

        /// <summary>
        /// Queues the event only on a server; every other peer ignores the call.
        /// </summary>
        public void SendGlobalNotification(string message, string leftMaterialName, string rightMaterialName, float duration)
        {
            if(MultiplayerSystem.IsServer)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new GlobalNotificationMessageEvent(message, leftMaterialName, rightMaterialName, duration));
            }
        }
    }
}
