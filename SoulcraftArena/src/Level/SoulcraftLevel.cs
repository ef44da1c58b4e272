/*
 * Holds one level, for play or for the editor. It stores the lighting, fog, wind and camera
 * settings, the level parts with their ground and wall physics, and every entity placed in the
 * level. Entities never enter or leave the collections directly: Add and Remove only queue them,
 * and ProcessAddRemoveEntities applies both queues. Global entities go into a flat list and all
 * others into a 2D grid that InitializeBlocks sizes from the parts' bounds. The constructor builds
 * or loads the level, StartLevel prepares a run, Tick advances game logic behind a player-ready
 * gate, and Render draws entities filtered by team vision. Save writes the attributes that Load
 * reads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Delta;
using Delta.ContentSystem.Graphics;
using Delta.ContentSystem.Xml;
using Delta.Engine;
using Delta.Engine.Dynamic;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.Multimedia;
using Delta.PhysicsEngine;
using Delta.Rendering;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.Rendering.Models;
using Delta.UserInterface.Base;
using Delta.UserInterface.Scenes;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.InGame;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;
using SoulcraftPhysics;
using SoulcraftPhysics.Collision;
using SoulcraftPhysics.Geometry;
using Color = Delta.Utilities.Datatypes.Color;
using Matrix = Delta.Utilities.Datatypes.Matrix;
using Vector = Delta.Utilities.Datatypes.Vector;

#endregion

namespace SoulcraftArena.Level
{
    /// <summary>
    /// Besides the entity queues, the level owns the per-team player spawn points, the health bars
    /// queued for the current frame, and the team effects whose visibility depends on the local
    /// player.
    /// </summary>
    public class SoulcraftLevel
    {
        #region XmlNames

        /// <summary>
        /// Save writes this number into the level XML. Load calls info.CheckVersion with fixed
        /// numbers to decide which optional attributes a file should contain.
        /// </summary>
        public const int XmlVersion = 163;

        private const float BlockSize = 20.0f;
        /// <summary>
        /// At 10 units, this is the cell size of the entity grid and of the physics split in
        /// InitializeBlocks. It is also the constructor's default GlowScale and the coordinate of
        /// the test level's spawn point.
        /// </summary>
        private const float BlockSizeHalf = BlockSize / 2.0f;

        /// <summary>
        /// Load and Save share these names. Changing one changes the on-disk format, and files
        /// written with the old name would no longer be read by the new one.
        /// </summary>
        private const string LevelKeyword = "Level";
        private const string EntitiesKeyword = "Entities";
        private const string LevelPartsKeyword = "LevelParts";
        private const string LevelPartOffsetProperty = "LevelPartOffset";
        private const string LightDirectionProperty = "LightDirection";
        private const string LightColorProperty = "LightColor";
        private const string AmbientLightColorProperty = "AmbientLightColor";
        private const string CameraRotationProperty = "CameraRotation";
        private const string CameraRotationListProperty = "CameraRotationList";
        private const string WindForceProperty = "WindForce";
        private const string MaxWindVariationProperty = "MaxWindVariation";
        private const string MaxWindMassProperty = "MaxWindMass";
        private const string PlayerPhysicEffectNameProperty = "PlayerPhysicEffectName";
        private const string PlayerPhysicEffectOffsetProperty = "PlayerPhysicEffectOffset";
        private const string AmbientSoundNameProperty = "AmbientSoundName";
        private const string AmbientSoundVolumeProperty = "AmbientSoundVolume";
        private const string ColorCorrectionLutTextureKeyword = "ColorCorrectionLUT";
        private const string FogColorProperty = "FogColor";
        private const string FogStartProperty = "FogStart";
        private const string FogEndProperty = "FogEnd";

        private const string GlowScaleProperty = "GlowScale";
        private const string GlowColorThresholdProperty = "GlowThreshold";

        #endregion XmlNames

        #region Properties

        private readonly string name;

        [Browsable(true), Category("General"), Description("Name of level")]
        public string Name
        {
            get { return name; }
        }

        [Browsable(false)]
        public bool IsPaused
        {
            get { return isPaused; }
            // Pausing also sets Effect.AllEffectsPaused. While paused, Tick skips the game
            // tracker, entity ticks, the game mode, queue processing and physics, but it still
            // updates the open scene.
            set
            {
                // clients can't pause
                if (MultiplayerSystem.IsClient) return;

                isPaused = value;
                Effect.AllEffectsPaused = value; // same as pause all effects
            }
        }

        public bool IsFreezed { get; set; }

        /// <summary>
        /// Holds one stat processor per player. On non-clients, Tick keeps it in step with
        /// Program.RootScene.Players. Each entry is also registered with GameTracker, so removing a
        /// player has to remove its processor from both places.
        /// </summary>
        public Dictionary<BasePlayer, PlayerStatProcessor> PlayerStatProcessors { get; set; }

        #region Unit attributes

        [Browsable(true), Category("General"), Description("Pathfinder settings")]
        public Pathfinder Pathfinder { get; set; }

        [Browsable(true), Category("Physics"), Description("Wind intensity in given direction")]
        public Vector WindForce { get; set; }

        [Browsable(true), Category("Physics"), Description("Wind variation based on location")]
        public float MaxWindVariation { get; set; }

        [Browsable(true), Category("Physics"), Description("Maximum mass which will be affected by wind")]
        public float MaxWindMass { get; set; }

        [Browsable(true), Category("Physics"), Description("Name of Player Physics effect")]
        public string PlayerPhysicEffectName { get; set; }

        [Browsable(true), Category("Physics"), Description("Offset for positioning the Player Physic Effect")]
        public Vector PlayerPhysicEffectOffset { get; set; }

        private Vector levelPartOffset;

        [Browsable(true), Category("General"), Description("Offset for level parts")]
        public Vector LevelPartOffset
        {
            get { return levelPartOffset; }
            // Only a changed value is copied to every level part's PositionOffset. Load writes the
            // backing field directly, so reading a file does not push the offset to the parts.
            set
            {
                if (levelPartOffset != value)
                {
                    levelPartOffset = value;
                    foreach (var levelPart in levelParts)
                    {
                        levelPart.PositionOffset = levelPartOffset;
                    }
                }
            }
        }

        public static readonly Vector EffectOffsetFromGround = new Vector(0, 0, 0.2f);

        private Vector lightDirection;

        [Browsable(true), Category("Light"), Description("Sun position (Direction from origin to Sun)")]
        public Vector LightDirection
        {
            get { return lightDirection; }
            // The value is normalized before it is stored and handed to Light, so the getter
            // always returns a unit direction; for example, (0, 0, 5) is stored as (0, 0, 1).
            set
            {
                value.Normalize();
                lightDirection = value;
                Light.Direction = lightDirection;
            }
        }

        private PreciseColor lightColor;

        [Browsable(true), Category("Light"), Description("Sun color. Accepts values above 1.0 for special effects")]
        public PreciseColor LightColor { get { return lightColor; } set { lightColor = value; Light.DirectionalColor = lightColor; } }

        private string colorCorrectionLutTexture;
        [Browsable (true), Category ("Light"), Description ("Color correction LUT texture name")]
        public string ColorCorrectionLutTexture { get { return colorCorrectionLutTexture; } set { colorCorrectionLutTexture = value; } }

        [Browsable (true), Category ("Light"), Description ("Fog color.")]
        public Color FogColor { get; set; }

        [Browsable (true), Category ("Light"), Description ("Fog start value.")]
        public float FogStart { get; set; }

        [Browsable (true), Category ("Light"), Description ("Fog end value.")]
        public float FogEnd { get; set; }

        [Browsable (true), Category ("Light"), Description ("Glow scaling value.")]
        public float GlowScale { get; set; }

        [Browsable (true), Category ("Light"), Description ("Glow scaling value.")]
        public float GlowColorThreshold { get; set; }

        private Color ambientColor;

        [Browsable(true), Category("Light"), Description("Ambient light color")]
        public Color AmbientColor { get { return ambientColor; } set { ambientColor = value; Light.AmbientColor = ambientColor; } }

        [Browsable(true), Category("General"), Description("Looped ambient sound name")]
        public string AmbientSoundName { get; set; }

        [Browsable(true), Category("General"), Description("Volume of ambient sound")]
        public float AmbientSoundVolume { get; set; }

        private float cameraRotation;

        [Browsable(true), Category("General"), Description("Default Camera rotation for this level. Only used in editor")]
        public float CameraRotation
        {
            get
            {
                return cameraRotation;
            }
            // Every change rebuilds the camera offset and view radius through UpdateCameraValues.
            // Before PlayerCamera exists, the value is only stored; it is applied when the Players
            // setter creates the camera.
            set
            {
                cameraRotation = value;
                UpdateCameraValues();
            }
        }

        [Browsable(true), Category("General"), Description("One of given rotations is used as camera rotation ingame")]
        public IList<FloatWrapper> CameraRotationList { get; set; }

        [Browsable(false)]
        public SoulcraftCamera PlayerCamera { get; set; }

        [Browsable(false)]
        public float ElitePercentage { get; set; }

        [Browsable(false)]
        public int ChapterLevel { get; set; }

        [Browsable(false)]
        public int RelativeChapterLevel { get; set; }

        /// <summary>
        /// Counts seconds of unpaused play. Tick increments it whenever Time.CheckEvery(1.0f)
        /// fires.
        /// </summary>
        [Browsable(false)]
        public long Playtime { get; private set; }

        [Browsable(false)]
        public int DifficultyLevel { get; set; }

        [Browsable(false)]
        public TeamManager TeamManager { get; set; }

        [Browsable(false)]
        public float AggroFactor { get; private set; }

        [Browsable(false)]
        public int KilledGatesCount { get { return killedGatesCount; } }

        #endregion

        [Browsable(false)]
        public BaseScene CurrentScene { get { return currentScene; } }

        /// <summary>
        /// Created the first time it is read and attached to this level, so callers never get null.
        /// </summary>
        [Browsable(false)]
        public EnvironmentUnit EnvironmentUnit { get { if (environmentUnit == null) { environmentUnit = new EnvironmentUnit(); environmentUnit.ParentLevel = this; } return environmentUnit; } }

        [Browsable(false)]
        public bool DisableGamelogicOptimization { get; set; }

        public GameTracker GameTracker { get; private set; }

        #endregion Properties

        public UnitTeam WinTeam { get; set; }

        public bool AllPlayerReady { get; private set; }

        public BaseGameMode GameMode { get; set; }

        public bool EnvironmentPhysicsEnabled;

        #region Attributes

        /// <summary>
        /// Counts Tick calls since the last StartLevel. It is incremented before the ready gate and
        /// the pause check, so it also counts ticks spent waiting or paused.
        /// </summary>
        public long TickTime { get; private set; }

        private int killedGatesCount;

        private BaseScene currentScene;

        private EnvironmentUnit environmentUnit;

        private IList<BasePlayer> players;

        /// <summary>
        /// Static, so constructing a new level replaces the render targets used by every instance.
        /// </summary>
        private static RenderTargetManager RTManager;

        private Delta.Multimedia.Sound ambientSound;

        public List<LevelPart> levelParts;

        /// <summary>
        /// StartLevel clears and refills this list from the placed entities.
        /// </summary>
        public List<BotSpawner> BotSpawnerList { get; set; }

        /// <summary>
        /// Global entities live in this flat list; all other entities live in blocks.
        /// InitializeBlocks recreates both, which drops everything they held.
        /// </summary>
        private List<BaseEntity> globalEntities;
        /// <summary>
        /// Pending changes from Add and Remove. Each list keeps the order of the changes, and the
        /// matching set answers duplicate checks. Every list must hold the same entities as its
        /// set.
        /// </summary>
        private List<BaseEntity> entityRemoveList;
        private List<BaseEntity> entityAddList;
        private HashSet<BaseEntity> entityRemoveSet;
        private HashSet<BaseEntity> entityAddSet;

        private BoundingBox levelBoundingBox;
        private SoulcraftArena.Effects.EditorEffect playerPhysicEffect;
        /// <summary>
        /// Box meshes that Render draws at lane creep target points while right Ctrl is held.
        /// </summary>
        private readonly Mesh serverBox = Mesh.CreateBox("server", 1.0f, 1.0f, 1.0f, new MaterialData { ShaderName = "TexturedShader3D", DiffuseMapName = "DarkMeleeDiffuse", });
        private readonly Mesh localBox = Mesh.CreateBox("local", 1.0f, 1.0f, 1.0f, new MaterialData { ShaderName = "TexturedShader3D", DiffuseMapName = "LightMeleeDiffuse", });

        private Dictionary<string, Material2DColored> hintMaterials;

        private string[] musicNames;
        private Delta.Multimedia.Music playingMusic;

        /// <summary>
        /// The constructor creates lists only for teams 1 and 2. A lookup with any other team
        /// number throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, List<PlayerSpawnPoint>> playerSpawnPointsPerTeam;

        /// <summary>
        /// Returns the team's spawn point at index playerId. When playerId is past the end, it
        /// returns a new spawn point that copies the first point's position, orientation and team.
        /// Example: with two team-1 points, ids 0 and 1 get the placed points, and id 2 gets a copy
        /// of point 0. An empty team list makes the index-0 lookup throw.
        /// </summary>
        public PlayerSpawnPoint GetPlayerSpawnPoint(int playerId, int playerTeam)
        {
            if (playerSpawnPointsPerTeam[playerTeam].Count <= playerId)
            {
                PlayerSpawnPoint spawnPoint = playerSpawnPointsPerTeam[playerTeam][0];
                return new PlayerSpawnPoint(spawnPoint.Position, spawnPoint.Orientation) { Team = spawnPoint.Team, };
            }
            else
            {
                return playerSpawnPointsPerTeam[playerTeam][playerId];
            }
        }

        /// <summary>
        /// Grid of the non-global entities, with cells of BlockSizeHalf covering levelBoundingBox.
        /// InitializeBlocks builds it, and ProcessAddRemoveEntities fills and empties it.
        /// </summary>
        private Segmented2DList<BaseEntity> blocks;

        /// <summary>
        /// DrawHealthBar fills these lists during a frame, and every Render clears them at its end.
        /// </summary>
        private readonly List<HealthBar> playerHealthBarsToDraw;
        private readonly List<HealthBar> creepHealthBarsToDraw;
        /// <summary>
        /// UpdateCameraValues derives cameraViewRadius. StartLevel squares it into
        /// squaredRenderDistance, which Render compares with squared distances to the camera
        /// target.
        /// </summary>
        private float cameraViewRadius;
        private float squaredRenderDistance;
        /// <summary>
        /// TeamEffect entries from AddLevelEffect. HandleEffectVisibility updates them and drops
        /// them once their effect is no longer active.
        /// </summary>
        private readonly List<TeamEffect> teamEffects;


        /// <summary>
        /// Makes StartLevel run the game-mode or player start preparation only once per level
        /// instance, however often StartLevel is called.
        /// </summary>
        private bool gameModeInitailized;

        /// <summary>
        /// Both lists are rebuilt on every Render. The first holds allied units that extend the
        /// local player's vision; the second holds units held back until such vision reveals them.
        /// </summary>
        private readonly List<BaseEntity> visionExtensionUnits;
        private readonly List<BaseEntity> notRenderedUnits;

        /// <summary>
        /// Write-only. A new list first removes every old player from the level, together with its
        /// alternative player and stat processor. It then places each new player: index i uses
        /// spawn point i / 2 of its team, so indices 0 and 1 share point 0, and indices 2 and 3
        /// share point 1. Alternative players start at the same point as their player.
        /// </summary>
        public IList<BasePlayer> Players 
        { 
            set
            {
                // Assigning the same list instance again is ignored, so players are not removed
                // and re-added.
                if (players == value) return;

                if (players != null)
                {
                    foreach (BasePlayer player in players)
                    {
                        if (player.AlternativePlayer != null)
                        {
                            Remove(player.AlternativePlayer);
                        }

                        // remove stat processors before removing player
                        if (PlayerStatProcessors.ContainsKey(player))
                        {
                            GameTracker.RemoveProcessor(PlayerStatProcessors[player]);
                            PlayerStatProcessors.Remove(player);
                        }

                        Remove(player);
                    }
                }

                players = value;

                for (int i = 0; i < players.Count; ++i)
                {
                    if (players[i] == null)
                    {
                        Log.Info("Ignoring null player");
                        continue;
                    }
                    
                    // Integer division pairs the players: i = 3 gives spawn point 1. Any id past
                    // the team's point count falls back to a copy of point 0 inside
                    // GetPlayerSpawnPoint.
                    int spawnPointId = i / 2;
                    PlayerSpawnPoint target = GetPlayerSpawnPoint(spawnPointId, (int)players[i].Team);
                    players[i].Teleport(target.Position, true);
                    players[i].Direction = target.Direction;
                    players[i].SpawnPointId = spawnPointId;
                    players[i].RemoteTargetPosition = target.Position;
                    Add(players[i]);

                    if (players[i].AlternativePlayer != null)
                    {
                        Add(players[i].AlternativePlayer);
                        players[i].AlternativePlayer.Teleport(target.Position, true);
                        players[i].AlternativePlayer.Direction = target.Direction;
                    }

                    // On clients and in single player, the first player placed creates the camera.
                    // The camera follows the own character, not necessarily players[i], and is
                    // then given the current rotation and view radius.
                    if (PlayerCamera == null && MultiplayerSystem.IsClientOrSingle)
                    {
                        PlayerCamera = new SoulcraftCamera(MultiplayerSystem.Instance.OwnCharacter, Vector.One);
                        PlayerCamera.IsLocked = true;
                        UpdateCameraValues();
                    }
                }
            }
        }

        [Browsable (false)]
        public Dictionary<string, Hint> HintList { get; private set; }
        #endregion

        #region Construction

        /// <summary>
        /// Sets the defaults and configures physics, then builds the level. The name "test", or any
        /// name starting with "&lt;", builds the test level; every other name is loaded from XML.
        /// Load(XmlNode) with a valid node and SetupFakeLevel both run InitializeBlocks, which
        /// creates the queues that Add relies on.
        /// </summary>
        public SoulcraftLevel(BaseGameMode gameMode)
        {
            // Tick counts this down on clients and in single player, and plays the "Welcome" sound
            // when it reaches zero.
            playWelcomeSoundRemainingTime = 4.0f; // start in 4 seconds

            GameTracker = new GameTracker();
            spectatingPlayers = new List<BasePlayer>();
            GameMode = gameMode;
            HintList = new Dictionary<string, Hint>();
            hintMaterials = new Dictionary<string, Material2DColored>();
            teamEffects = new List<TeamEffect>();

            RTManager = new RenderTargetManager();

            AmbientSoundName = "";
            AmbientSoundVolume = 1f;
            DisableGamelogicOptimization = false;

            ChapterLevel = 1;
            RelativeChapterLevel = 1;
            DifficultyLevel = 1;

            Playtime = 0;

            AggroFactor = 1f;

            GlowColorThreshold = 0f;
            GlowScale = BlockSizeHalf;

            gameModeInitailized = false;
            visionExtensionUnits = new List<BaseEntity>();
            notRenderedUnits = new List<BaseEntity>();

            PlayerPhysicEffectName = "";
            EnvironmentPhysicsEnabled = true;

            // Set a default value for color correction LUT
            colorCorrectionLutTexture = "3DLutTest_Tileable";

            name = FileHelper.GetFilename(GameMode.LevelFileName, true);

            Pathfinder = new Pathfinder(3f);

            levelParts = new List<LevelPart>();
            playerSpawnPointsPerTeam = new Dictionary<int, List<PlayerSpawnPoint>>();
            playerSpawnPointsPerTeam[1] = new List<PlayerSpawnPoint>();
            playerSpawnPointsPerTeam[2] = new List<PlayerSpawnPoint>();
            PlayerStatProcessors = new Dictionary<BasePlayer, PlayerStatProcessor>();

            CameraRotationList = new List<FloatWrapper>();

            TeamManager = new TeamManager();

            // With HdPhysics, physics starts paused, single-threaded and with default gravity,
            // plus an enabled wind force field. Otherwise gravity is the negated default.
            if (Setup.HdPhysics)
            {
                Physics.IsPaused = true;
                Physics.Gravity = Physics.DefaultGravity;
                Physics.Multithreading = false;
                ForceField windForceField = Physics.CreateWindForceField(new Vector(0.5f, 0.5f, 9.5f), 0.3f, 0);

                windForceField.Enabled = true;
            }
            else
            {
                Physics.Gravity = -Physics.DefaultGravity;
            }

            if (GameMode.LevelFileName == "test")
            {
                SetupFakeLevel(false);
            }
            else if (GameMode.LevelFileName.StartsWith("<"))
            {
                SetupFakeLevel(true);
            }
            else
            {
                Load(GameMode.LevelFileName);
            }

            // On a server, players that join without being known are handed to the game mode's
            // HandleNewPlayer.
            if (MultiplayerSystem.IsServer)
            {
                Log.Info ("SoulcraftLevel constructor: UnknownPlayerJoined attached!");
                MultiplayerSystem.Instance.UnkownPlayerJoined = gameMode.HandleNewPlayer;
            }

            musicNames = new string[3];
            musicNames[0] = "Soulcraft_Atmo1";
            musicNames[1] = "Soulcraft_EpicScore1";
            musicNames[2] = "Soulcraft_EpicScore2";

            // Single player has no network join, so the ready gate in Tick and Render is open from
            // the start. A client opens it in StartLevel, and on other modes Tick opens it once
            // every player is Playing.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Single)
            {
                AllPlayerReady = true;
            }

            // These lists are created only after the level is built; nothing reached from Load or
            // SetupFakeLevel uses them.
            creepHealthBarsToDraw = new List<HealthBar>();
            playerHealthBarsToDraw = new List<HealthBar>();
            BotSpawnerList = new List<BotSpawner>();
        }

        #endregion Construction

        /// <summary>
        /// Starts a camera zoom towards targetDistance. The two percentages are fractions of
        /// duration; for example, duration 2 with 0.25 and 0.5 gives a zoom-in time of 0.5 and a
        /// zoom-out time of 1.
        /// </summary>
        public static void AddZoom(float duration, float targetDistance, float zoomInPercentage, float zoomOutPercentage)
        {
            new CameraModifier
            {
                Duration = duration,
                ZoomDistance = targetDistance,
                ZoomInDuration = duration * zoomInPercentage,
                ZoomOutDuration = duration * zoomOutPercentage,
            }.Activate();
        }

        /// <summary>
        /// Starts a camera shake with the given strength and falloff for the given duration. Like
        /// AddZoom, it needs no level instance.
        /// </summary>
        public static void AddShake(float duration, float strength, float falloff)
        {
            new CameraModifier
            {
                Duration = duration,
                ShakeStrength = strength,
                ShakeFalloff = falloff,
            }.Activate();
        }

        /// <summary>
        /// Rotates the base camera offset from the settings about the Z axis by CameraRotation. The
        /// camera keeps its height and distance from the target and only orbits around it.
        /// </summary>
        public Vector GetCameraOffset()
        {
            Matrix rotationMatrix = Matrix.CreateRotationZ(CameraRotation);
            Vector rotatedOffsetToTarget = SoulcraftSettings.Instance.BaseCameraOffset;
            Vector finalOffsetToTarget = Vector.Zero;

            Vector.Transform(ref rotatedOffsetToTarget, ref rotationMatrix, ref finalOffsetToTarget);

            return finalOffsetToTarget;
        }

        /// <summary>
        /// Does nothing while there is no PlayerCamera. The view radius is Sin(FOV) × camera
        /// distance × 1.55. The FOV is converted to radians for the camera and back to degrees
        /// before it is passed to MathHelper.Sin. The radius affects rendering only after
        /// StartLevel squares it.
        /// </summary>
        public void UpdateCameraValues()
        {
            if (PlayerCamera != null)
            {
                PlayerCamera.OffsetToTarget = GetCameraOffset();
                PlayerCamera.FOV = MathHelper.DegreeToRadians(SoulcraftSettings.Instance.FieldOfView);

                float distanceToTarget = PlayerCamera.OffsetToTarget.Length;

                cameraViewRadius = MathHelper.Sin(MathHelper.RadiansToDegrees(PlayerCamera.FOV)) * distanceToTarget * 1.55f;
            }
        }

        /// <summary>
        /// The new effect's visibility is set at once, so it does not show to the wrong team for a
        /// frame.
        /// </summary>
        public void AddLevelEffect(TeamEffect teamEffect)
        {
            teamEffects.Add(teamEffect);

            HandleEffectVisibility();
        }

        /// <summary>
        /// Refreshes every team effect's visibility for the local player and collects effects whose
        /// underlying effect is no longer active. These are removed after the loop because a List
        /// cannot change while foreach enumerates it, so a dropped effect still gets one last
        /// visibility update.
        /// </summary>
        private void HandleEffectVisibility()
        {
            // On server, we need to see/simulate the effect, else it will be removed
            if (MultiplayerSystem.IsServer || Setup.RenderDebug) return;

            List<TeamEffect> removeEffects = new List<TeamEffect>();
            foreach (var teamEffect in teamEffects)
            {
                if (teamEffect.Effect != null && teamEffect.Effect.Effect.IsActive == false)
                {
                    removeEffects.Add(teamEffect);
                }

                HandleEffectVisibility(teamEffect);
            }

            foreach (var teamEffect in removeEffects)
            {
                teamEffects.Remove(teamEffect);
            }
        }

        /// <summary>
        /// Leaves visibility unchanged while there is no own character. All shows the effect to
        /// everyone. Allies and Enemies compare the local player's team with the caster's team.
        /// Caster shows it only where the caster's IsOwnMultiplayerCharacterOrTitan is true.
        /// </summary>
        private void HandleEffectVisibility(TeamEffect teamEffect)
        {
            BasePlayer ownPlayer = MultiplayerSystem.Instance.OwnCharacter;
            if (ownPlayer == null) return;

            switch (teamEffect.VisibilityType)
            {
                case VisibilityType.All:
                    teamEffect.Effect.Effect.IsVisible = true;
                    break;
                case VisibilityType.Allies:
                    teamEffect.Effect.Effect.IsVisible = ownPlayer.Team == teamEffect.Caster.Team;
                    break;
                case VisibilityType.Caster:
                    teamEffect.Effect.Effect.IsVisible = teamEffect.Caster.IsOwnMultiplayerCharacterOrTitan;
                    break;
                // Starts hidden. Allies of the caster always see the effect. An enemy sees it
                // unless all four of these hold: the caster is stealthed, the caster is not
                // revealed, the mode is not Spectators, and ContainsObject<BasePlayer>(2,
                // ownPlayer) on the caster is false. Render sets that last value with Remember
                // when allied vision reveals the caster.
                case VisibilityType.CasterVisibility:
                    teamEffect.Effect.Effect.IsVisible = false;

                    if (ownPlayer.Team == teamEffect.Caster.Team)
                    {
                        // if caster is on the same team as player, effect is always visible
                        teamEffect.Effect.Effect.IsVisible = true;
                    }
                    else
                    {
                        // if not, check if the player can see the caster
                        BaseUnit foundCaster = teamEffect.Caster;
                        if (foundCaster != null)
                        {
                            // if caster is stealthed, the player can't see the caster, and is not the Spectators game mode and the caster hasn't remember the player
                            if (!(teamEffect.Caster.StatProperties.HasBuff(BuffType.Stealth) == true &&
                                  teamEffect.Caster.StatProperties.HasBuff(BuffType.Revealed) == false &&
                                  MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.Spectators && foundCaster.ShortTermMemory.ContainsObject<BasePlayer>(2, ownPlayer) == false))
                            {
                                teamEffect.Effect.Effect.IsVisible = true;
                            }
                        }
                    }
                    break;
                case VisibilityType.Enemies:
                    teamEffect.Effect.Effect.IsVisible = ownPlayer.Team != teamEffect.Caster.Team;
                    break;
                default:
                    break;
            }
        }

        #region Physics

        /// <summary>
        /// Recreates the entity lists and queues, which discards everything placed or pending. It
        /// then sizes the grid to the union of all level parts' ground physics bounds and splits
        /// each part's physics on the same 10-unit cells. Callers that want to keep entities must
        /// collect them beforehand and Add them back afterwards.
        /// </summary>
        private void InitializeBlocks()
        {
            globalEntities = new List<BaseEntity>();
            entityRemoveList = new List<BaseEntity>();
            entityAddList = new List<BaseEntity>();
            entityRemoveSet = new HashSet<BaseEntity>();
            entityAddSet = new HashSet<BaseEntity>();

            BoundingBox box;
            // Starting from the first part's own box lets the union loop begin with a real box.
            // The fixed box from (-100, -100, -30) to (100, 100, 30) is used only when there are
            // no parts.
            if (levelParts.Count > 0) box = levelParts[0].GroundPhysics.GetBoundingBox();
            else box = new BoundingBox(new Vector(-100, -100, -30), new Vector(100, 100, 30));
            Vector min = box.Min;
            Vector max = box.Max;

            foreach (var levelPart in levelParts)
            {
                BoundingBox bbox = levelPart.GroundPhysics.GetBoundingBox();
                min = Vector.Min(min, bbox.Min);
                max = Vector.Max(max, bbox.Max);
            }

            levelBoundingBox = new BoundingBox(min, max);
            blocks = new Segmented2DList<BaseEntity>(BlockSizeHalf, min, max);

            foreach (var levelPart in levelParts)
            {
                levelPart.SplitPhysicsByLevelPart(BlockSizeHalf, min, max);
            }
        }

        /// <summary>
        /// Rebuilds the path graph from scratch, with one node source per level part's ground
        /// physics. ProcessNodes must run after all parts are added.
        /// </summary>
        public void RegeneratePathfinder()
        {
            Pathfinder.Clear();
            foreach (var levelPart in levelParts)
            {
                Pathfinder.AddNode(levelPart.GroundPhysics);
            }
            Pathfinder.ProcessNodes();
        }

        private void AddLevelPart(LevelPart levelPart)
        {
            levelParts.Add(levelPart);
        }

        /// <summary>
        /// Replaces every level part with a single part that uses the new render mesh. The first
        /// part's ground and wall physics mesh names are kept, or empty names when there were no
        /// parts. Entities are collected before InitializeBlocks wipes the lists, then queued again
        /// and processed at once. Processing reattaches them, reloads their resources and spawns
        /// them outside the editor.
        /// </summary>
        public void SetLevelMesh(string meshName)
        {
            // get level physics meshes of first levelPart
            LevelPart part = levelParts.Count > 0 ? levelParts[0] : null;
            string groundPhysicsMeshName = "";
            string wallPhysicsMeshName = "";
            if (part != null)
            {
                groundPhysicsMeshName = part.GroundPhysicsMeshName;
                wallPhysicsMeshName = part.WallPhysicsMeshName;
            }

            List<BaseEntity> allEntities = new List<BaseEntity>();
            ForEachEntity(entity =>
            {
                allEntities.Add(entity);
                return true;
            });

            LevelPart newLevelPart = new LevelPart(meshName, groundPhysicsMeshName, wallPhysicsMeshName, LevelPartOffset);

            levelParts.Clear();
            AddLevelPart(newLevelPart);

            InitializeBlocks();

            foreach (var entity in allEntities)
            {
                Add(entity);
            }

            ProcessAddRemoveEntities();
        }

        /// <summary>
        /// Same rebuild as SetLevelMesh, but swaps in a new ground physics mesh. It reads
        /// levelParts[0], so at least one part must exist.
        /// </summary>
        public void SetGroundPhysics(string meshName)
        {
            LevelPart part = levelParts[0];
            string levelName = part.GroundLevelName;
            string wallPhysics = part.WallPhysicsMeshName;
            List<BaseEntity> allEntities = new List<BaseEntity>();
            ForEachEntity(entity =>
            {
                allEntities.Add(entity);
                return true;
            });

            LevelPart newLevelPart = new LevelPart(levelName, meshName, wallPhysics, LevelPartOffset);

            levelParts.Clear();
            AddLevelPart(newLevelPart);

            InitializeBlocks();
            foreach (var entity in allEntities)
            {
                Add(entity);
            }
            
            ProcessAddRemoveEntities();
        }

        /// <summary>
        /// Same rebuild as SetLevelMesh, but swaps in a new wall physics mesh. It also reads
        /// levelParts[0], so a part must exist.
        /// </summary>
        public void SetWallPhysics(string meshName)
        {
            LevelPart part = levelParts[0];
            string levelName = part.GroundLevelName;
            string groundPhysicsMeshName = part.GroundPhysicsMeshName;
            List<BaseEntity> allEntities = new List<BaseEntity>();
            ForEachEntity(entity =>
            {
                allEntities.Add(entity);
                return true;
            });

            LevelPart newLevelPart = new LevelPart(levelName, groundPhysicsMeshName, meshName, LevelPartOffset);

            levelParts.Clear();
            AddLevelPart(newLevelPart);

            InitializeBlocks();
            foreach (var entity in allEntities)
            {
                Add(entity);
            }
            ProcessAddRemoveEntities();
        }

        #endregion Physics

        /// <summary>
        /// Builds a minimal level with fixed light, camera and wind values and no level parts, so
        /// the default grid box is used. It places a single spawn point at (10, 10, 0).
        /// </summary>
        private void SetupFakeLevel(bool empty)
        {
            LightDirection = new Vector(-83.9798f, 95.56f, 110.004f);

            CameraRotation = 45;
            WindForce = new Vector(0.5f, 0.5f, 9.5f);
            MaxWindVariation = 0.3f;
            MaxWindMass = 0;

            PlayerPhysicEffectName = "GlowingDots";

            InitializeBlocks();
            PlayerSpawnPoint spawnPoint1 = new PlayerSpawnPoint(new Vector(BlockSizeHalf, BlockSizeHalf, 0));
            Add(spawnPoint1);
        }

        /// <summary>
        /// Queues the bar for drawing in this frame's Render. Render draws the IsEnemy queue first
        /// and the other after it, then clears both, so a bar must be queued on every frame it
        /// should appear.
        /// </summary>
        public void DrawHealthBar(BaseUnit unit, HealthBar enemyHealthBar)
        {
            // Draw enemy health bars on top of everything
            if (unit.IsEnemy)
            {
                creepHealthBarsToDraw.Add(enemyHealthBar);
            }
            else
            {
                playerHealthBarsToDraw.Add(enemyHealthBar);
            }
        }

        #region Entity handling

        /// <summary>
        /// Visits the placed entities, then the entities still waiting in the add queue. Callers
        /// therefore also see entities that were added earlier in the same tick.
        /// </summary>
        public void ForEachEntity(Segmented2DList<BaseEntity>.ItemDelegate entityDelegate, bool includeAddList)
        {
            ForEachEntity(entityDelegate);
            foreach (var entity in entityAddList)
            {
                if (entityDelegate(entity) == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Visits the global entities first and then the grid. A false return ends the walk, and a
        /// false return during the global entities also skips the grid.
        /// </summary>
        public void ForEachEntity(Segmented2DList<BaseEntity>.ItemDelegate entityDelegate)
        {
            foreach (var entity in globalEntities)
            {
                if (entityDelegate(entity) == false)
                {
                    return;
                }
            }

            blocks.ForEach(entityDelegate);
        }

        /// <summary>
        /// Planar radius query. The grid is searched first, and a false return there ends the whole
        /// query. Global entities are then tested by X and Y only, ignoring height.
        /// </summary>
        public void ForEachEntity2D(Segmented2DList<BaseEntity>.ItemDelegate entityDelegate, Vector position, float radius)
        {
            if (blocks.ForEach(entityDelegate, position, radius) == false)
            {
                return;
            }

            float squaredRadius = radius * radius;

            float x = position.X;
            float y = position.Y;

            foreach (var entity in globalEntities)
            {
                if ((entity as BaseUnit) != null)
                {
                    BaseUnit unit = (BaseUnit)entity;

                    Vector d = unit.Position - position;

                    float hitRadius = unit.HitRadius;
                    // A unit counts as inside when dx² + dy² − hitRadius² < radius², so its hit
                    // radius widens its reach. Example: radius 5, unit 6 away with hit radius 4:
                    // 36 − 16 = 20 < 25, so it is visited.
                    float f = d.X * d.X + d.Y * d.Y - hitRadius * hitRadius;

                    if (f < squaredRadius)
                    {
                        if (entityDelegate(entity) == false)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Non-units have no hit radius, so for them only the plain planar distance is
                    // compared.
                    float hitRadius = 0f;
                    float f = (entity.Position.X - x) * (entity.Position.X - x) + (entity.Position.Y - y) * (entity.Position.Y - y) - hitRadius * hitRadius;

                    if (f < squaredRadius)
                    {
                        if (entityDelegate(entity) == false)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues the entity for ProcessAddRemoveEntities. A second Add is ignored, and a pending
        /// Remove of the same entity is cancelled, so whichever of Add or Remove came last wins.
        /// </summary>
        public void Add(BaseEntity entity)
        {
            if (entityAddSet.Contains(entity)) return;

            entityAddList.Add(entity);
            entityAddSet.Add(entity);

            if (entityRemoveSet.Contains(entity))
            {
                entityRemoveSet.Remove(entity);
                entityRemoveList.Remove(entity);
            }
        }

        /// <summary>
        /// Mirror of Add: it queues the removal and cancels a pending Add. An entity is therefore
        /// never in both queues at once.
        /// </summary>
        public void Remove(BaseEntity entity)
        {
            if (entityRemoveSet.Contains(entity)) return;

            entityRemoveList.Add(entity);
            entityRemoveSet.Add(entity);

            if (entityAddSet.Contains(entity))
            {
                entityAddSet.Remove(entity);
                entityAddList.Remove(entity);
            }
        }

        #endregion Entity handling

        /// <summary>
        /// Prepares a run. It stops music, fixes the render distance, resets the tick counter,
        /// opens the ready gate on clients and in single player, attaches the root scene's players,
        /// and rebuilds the bot spawner list.
        /// </summary>
        public void StartLevel()
        {
            // Prepare level.
            if (playingMusic != null)
            {
                SoulcraftArena.Engine.Music.Stop(playingMusic);
                playingMusic = null;
            }

            // Frozen here from the current cameraViewRadius. Later camera changes only take effect
            // on the next StartLevel.
            squaredRenderDistance = cameraViewRadius * cameraViewRadius;

            // The editor renders everything within 1000 units, which gives a squared distance of
            // 1,000,000.
            if (BaseEntity.InsideEditor)
            {
                cameraViewRadius = 1000f;
                squaredRenderDistance = cameraViewRadius * cameraViewRadius;
            }

            TickTime = 0;

            // A client marks itself ready and tells the other side it is Playing. Single player
            // instead stops freezing the tick-to-render advance.
            if (MultiplayerSystem.IsClientOrSingle)
            {
                AllPlayerReady = true;

                if (MultiplayerSystem.IsClient)
                {
                    MultiplayerSystem.Instance.OwnCharacter.JoinState = PlayerJoinState.Playing;
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new UpdatePlayerNetworkStateEvent(MultiplayerSystem.Instance.OwnCharacter));
                }
                else
                {
                    Time.TickToRenderAdvanceFreezed = false;
                }
            }

            if (Program.RootScene.Players != null)
            {
                foreach (BasePlayer player in Program.RootScene.Players)
                {
                    player.ParentLevel = this;
                }
            }

            // Runs on every StartLevel: each timed trigger is reset, and the bot spawner list is
            // collected again from the placed entities.
            BotSpawnerList.Clear();
            ForEachEntity(
                (entity) =>
                {
                    TimedTrigger timedTrigger = entity as TimedTrigger;
                    if (timedTrigger != null)
                    {
                        timedTrigger.Reset();
                    }

                    BotSpawner spawner = entity as BotSpawner;
                    if (spawner != null)
                    {
                        BotSpawnerList.Add(spawner);
                    }
                    
                    return true;
                });

            // Non-clients let the game mode prepare the level start. Clients only prepare each
            // root scene player. Either branch runs just once per level because of
            // gameModeInitailized.
            if (MultiplayerSystem.IsClient == false && gameModeInitailized == false)
            {
                gameModeInitailized = true;
                GameMode.PrepareLevelStart(false);
            }
            else if (MultiplayerSystem.IsClient && gameModeInitailized == false)
            {
                gameModeInitailized = true;
                if (Program.RootScene.Players != null)
                {
                    foreach (BasePlayer player in Program.RootScene.Players)
                    {
                        // needed to add the rated players
                        player.PrepareStartLevel();
                    }
                }
            }

            Application.ResetPreparingTickCount();
        }

        /// <summary>
        /// Averages the positions of all spawn points across all teams. For example, points at (0,
        /// 0, 0) and (10, 20, 0) give (5, 10, 0).
        /// </summary>
        public Vector GetCenter ()
        {
            Vector center = Vector.Zero;
            int count = 0;
            foreach (int i in playerSpawnPointsPerTeam.Keys)
            {
                foreach (var spawn in playerSpawnPointsPerTeam[i])
                {
                    center += spawn.Position;
                    ++count;
                }
            }
            center /= count;
            return center;
        }

        /// <summary>
        /// Only teams 1 and 2 have lists, so any other number throws.
        /// </summary>
        public int GetPlayerSpawnPointCount(int unitTeam)
        {
            return playerSpawnPointsPerTeam[unitTeam].Count;
        }

        /// <summary>
        /// Unregisters every stat processor from GameTracker. On non-clients, the next Tick creates
        /// new processors for the root scene players.
        /// </summary>
        public void ClearPlayerStats ()
        {
            foreach (PlayerStatProcessor statProcessor in PlayerStatProcessors.Values)
            {
                GameTracker.RemoveProcessor(statProcessor);
            }
            PlayerStatProcessors.Clear();
        }

        /// <summary>
        /// One logic step. In order, it runs the welcome sound countdown, the tick count, the stat
        /// processor sync, the ready gate, the scene update, the pause check, entity and game-mode
        /// ticks, the queued adds and removes, playtime, and physics.
        /// </summary>
        public void Tick()
        {
            // The countdown from 4 runs only on clients and in single player. It plays the sound
            // once and then stays at zero.
            if (MultiplayerSystem.IsClientOrSingle && playWelcomeSoundRemainingTime > 0f)
            {
                playWelcomeSoundRemainingTime -= Time.TickDelta;
                if (playWelcomeSoundRemainingTime <= 0f)
                {
                    playWelcomeSoundRemainingTime = 0f;
                    SoulcraftArena.Engine.Sound.Play("Welcome");
                }
            }
            
            TickTime++;

            // Non-clients create a processor for each new root scene player; a server also
            // announces it with AddPlayerStatProcessorEvent. Players no longer in the root scene
            // lose their processor.
            if (MultiplayerSystem.IsClient == false && Program.RootScene.Players != null)
            {
                foreach (BasePlayer player in Program.RootScene.Players)
                {
                    if (PlayerStatProcessors.ContainsKey(player) == false)
                    {
                        PlayerStatProcessor statProcessor = new PlayerStatProcessor(player);
                        PlayerStatProcessors.Add(player, statProcessor);
                        GameTracker.AddProcessor(statProcessor);
                        if (MultiplayerSystem.IsServer)
                        {
                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddPlayerStatProcessorEvent(player, statProcessor));
                        }
                    }
                }

                // Stale players are collected first, because the dictionary cannot change while
                // its Keys are enumerated.
                List<BasePlayer> removeList = new List<BasePlayer>();
                foreach (BasePlayer player in PlayerStatProcessors.Keys)
                {
                    if (Program.RootScene.Players.Contains(player) == false)
                    {
                        removeList.Add(player);
                    }
                }
                foreach (BasePlayer player in removeList)
                {
                    GameTracker.RemoveProcessor(PlayerStatProcessors[player]);
                    PlayerStatProcessors.Remove(player);
                }
            }

            // While not ready, each Tick checks whether every root scene player has JoinState
            // Playing, and returns here until they all do. The first time they are all ready, it
            // sends StartGameEvent.
            if (AllPlayerReady == false)
            {
                // check if all player are ready
                bool allPlayerReady = true;
                for (int i = 0; i < Program.RootScene.Players.Count; ++i) 
                {
                    if (Program.RootScene.Players[i].JoinState != PlayerJoinState.Playing) 
                    {
                        allPlayerReady = false;
                    }
                }
                if (allPlayerReady == true)
                {   
                    AllPlayerReady = true;
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new StartGameEvent());
                    Log.Info(LogCategory.GameMessage, 5, "All players arrived, start playing");
                }
                else 
                {
                    return;
                }
            }

            // The scene is updated before the pause check, so menus keep working while the level
            // is paused.
            if (currentScene != null && currentScene.IsOpen)
            {
                currentScene.Update();
            }

            if (IsPaused) return;

            GameTracker.Tick();

            foreach (var entity in globalEntities)
            {
                entity.Tick();
            }

            blocks.ForEach(entity => { entity.Tick(); return true; }, true);

            if (GameMode != null) GameMode.Tick();

            // Applied after all ticks, so entities that add or remove others during their own Tick
            // do not change the collections being iterated.
            ProcessAddRemoveEntities();

            // Counts whole seconds; it is reached only while unpaused and after the ready gate.
            if (Time.CheckEvery(1.0f))
            {
                Playtime++;
            }

            // The physics step is measured under the Input profile bucket.
            Profiler.BeginProfile(ProfileTickType.Input);
            PhysicSystem<PhysicEntity>.Instance.Tick(Time.TickDelta);
            Profiler.EndProfile(ProfileTickType.Input);
        }

        /// <summary>
        /// Records history data for every placed entity. Entities still in the add queue are not
        /// visited.
        /// </summary>
        public void AddDataToHistory()
        {
            ForEachEntity(entity => { entity.AddDataToHistory(); return true; });
        }

        /// <summary>
        /// Applies removals before additions. A removed entity is unloaded, detached from the level
        /// and taken out of its list or grid, its team's spawn list and TeamManager; removed
        /// enemies get ReuseInstance false. An added entity is attached, loads its resources,
        /// spawns unless in the editor, and is stored without duplicates. All queues are then
        /// emptied.
        /// </summary>
        public void ProcessAddRemoveEntities()
        {
            foreach (var removeEntity in entityRemoveList)
            {
                if (removeEntity != null)
                {
                    // IsGlobal decides the container here, so it must have the same value as when
                    // the entity was added, or the entity is looked for in the wrong container.
                    if (removeEntity.IsGlobal)
                    {
                        {
                            var enemy = removeEntity as BaseEnemy;
                            if (enemy != null)
                            {
                                enemy.ReuseInstance = false;
                            }
                        }
                        removeEntity.Unload();
                        removeEntity.ParentLevel = null;
                        globalEntities.Remove(removeEntity);
                    }
                    else
                    {
                        var enemy = removeEntity as BaseEnemy;
                        if (enemy != null)
                        {
                            enemy.ReuseInstance = false;
                        }

                        removeEntity.Unload();
                        removeEntity.ParentLevel = null;
                        blocks.Remove(removeEntity);
                    }

                    {
                        var spawn = removeEntity as PlayerSpawnPoint;
                        if (spawn != null)
                        {
                            playerSpawnPointsPerTeam[(int)spawn.Team].Remove(spawn);
                        }
                    }

                    {
                        var unit = removeEntity as BaseUnit;
                        if (unit != null)
                        {
                            this.TeamManager.Remove(unit);
                        }
                    }
                }
            }
            entityRemoveList.Clear();
            entityRemoveSet.Clear();

            foreach (var entity in entityAddList)
            {
                if (entity != null)
                {
                    if (entity.IsGlobal)
                    {
                        entity.ParentLevel = this;
                        entity.LoadResources();

                        // In the editor, entities are not spawned, so they stay exactly as placed.
                        if (BaseEntity.InsideEditor == false)
                        {
                            entity.Spawn();
                        }

                        if (globalEntities.Contains(entity) == false)
                        {
                            globalEntities.Add(entity);
                        }
                    }
                    else
                    {
                        entity.ParentLevel = this;
                        entity.LoadResources();

                        if (BaseEntity.InsideEditor == false)
                        {
                            entity.Spawn();
                        }

                        if (blocks.Contains(entity) == false)
                        {
                            blocks.Add(entity);
                        }
                    }

                    // The Contains check matters because Load already registers spawn points in
                    // these lists before queueing them.
                    if (entity as PlayerSpawnPoint != null)
                    {
                        var spawn = (PlayerSpawnPoint)entity;
                        if (playerSpawnPointsPerTeam[(int)spawn.Team].Contains(spawn) == false)
                        {
                            playerSpawnPointsPerTeam[(int)spawn.Team].Add(spawn);
                        }
                    }

                    {
                        var unit = entity as BaseUnit;
                        if (unit != null)
                        {
                            this.TeamManager.Add(unit);
                        }
                    }
                }
            }

            entityAddList.Clear();
            entityAddSet.Clear();
        }

        /// <summary>
        /// Draws nothing until the ready gate is open. It renders the level parts, then entities
        /// filtered by team vision, then effects, composes the render targets when advanced shaders
        /// are used, and finally draws the queued health bars.
        /// </summary>
        public void Render()
        {
            if (AllPlayerReady == false)
                return;

            // In gather mode, mesh draws are collected in Mesh.DrawCallList instead of being drawn
            // at once. They are drawn later into the scene render target.
            if (BaseEntity.InsideEditor == false && Settings.UseAdvancedShaderFeatures)
            {
                MaterialManager.IsGatherMode = true;
            }

            int meshCount = 0;
            foreach (var levelPart in levelParts)
            {
                levelPart.Render();
                meshCount += levelPart.RenderedMeshes;
            }

            // Debug overlay showing the total number of meshes rendered by the level parts this
            // frame.
            if (Setup.RenderDebug == true)
            {
                 Rectangle rectangle = Screen.Area;
                 rectangle.Top += Font.Default.LineHeight * (1);
                 Font.Default.Write(rectangle, "LevelMeshes: " + meshCount + "", Color.White, 0, TextAlignmentType.CenterLeft);
            }

            // Draw scene
            if (currentScene != null && currentScene.IsOpen)
            {
                currentScene.Draw();
            }

            BaseCamera cam = BaseCamera.Current;

            visionExtensionUnits.Clear();
            notRenderedUnits.Clear();

            if (cam != null && MultiplayerSystem.Instance.OwnCharacter != null)
            {
                BasePlayer ownPlayer = MultiplayerSystem.Instance.OwnCharacter.ActivePlayerUnit;

                ForEachEntity((entity) =>
                {
                    BaseUnit unit = entity as BaseUnit;

                    // Drawn directly when in range of the camera target: non-units, towers, the
                    // local player, and units already remembered as seen. Spectators see every
                    // entity, whatever the range. Any other unit is held back for the vision pass.
                    if (unit == null || unit as BaseTower != null || unit == ownPlayer || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Spectators || unit.ShortTermMemory.ContainsObject<BasePlayer>(2, ownPlayer))
                    {
                        if ((cam != null && (cam.Target - entity.Position).LengthSquared < squaredRenderDistance) || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Spectators)
                        {
                            entity.Render();
                        }
                    }
                    else
                    {
                        notRenderedUnits.Add(entity);
                    }


                    // Every other active unit on the local player's team extends vision. An allied
                    // unit can be held back above and still reveal itself below.
                    if (unit != null && unit != ownPlayer && unit.IsActive && unit.Team == ownPlayer.Team && !visionExtensionUnits.Contains(entity))
                    {
                        visionExtensionUnits.Add(entity);
                    }

                    return true;
                });

                // A held-back unit is shown if it lies within the ViewRadius of any vision unit,
                // or is itself a vision unit. Example: ViewRadius 10 and an enemy 8 away give 64 <
                // 100, so it is revealed. The distance to the camera still limits drawing.
                foreach (BaseEntity ent in notRenderedUnits)
                {
                    BaseUnit unit = ent as BaseUnit;
                    if (unit == null)
                        continue;

                    foreach (BaseUnit ventity in visionExtensionUnits)
                    {
                        if (ent != ventity && (ventity.Position - ent.Position).LengthSquared >= ventity.ViewRadius * ventity.ViewRadius)
                            continue;

                        if ((cam != null && (cam.Target - ent.Position).LengthSquared < squaredRenderDistance) || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Spectators)
                        {
                            ent.Render();
                        }
                        // Remember(2, ownPlayer, 0.2f) is what the direct-render check above and
                        // the CasterVisibility case read back through ContainsObject.
                        unit.ShortTermMemory.Remember(2, ownPlayer, 0.2f);

                        break;
                    }
                }

                // Effect visibility is refreshed before active effects are drawn. Only visible
                // effects within the render distance are drawn.
                HandleEffectVisibility();

                foreach (Effect effect in EffectManager.Instance.ActiveEffects)
                {
                    if ((cam.Target - effect.Position).LengthSquared < squaredRenderDistance && effect.IsVisible)
                    {
                        effect.Render();
                    }
                }
            }
            else if (BaseEntity.InsideEditor)
            {
                // In the editor without a camera or own character, every placed entity is drawn
                // without any vision filter.
                ForEachEntity(entity => { entity.Render(); return true; });
            }

            //debug
            if (Setup.EditPathNodes)
            {
                Pathfinder.DrawDebug(Color.Gold);
            }

            if (BaseEntity.InsideEditor == false && Settings.UseAdvancedShaderFeatures)
            {
                // The gathered draw calls are drawn into the scene target and then cleared. The
                // visibility target receives the allied players' vision and a white disc of
                // ViewRadius for each vision unit. The final image then covers the whole screen.
                MaterialManager.IsGatherMode = false;

                //RenderTargeting
                RTManager.SceneRT.Render(new RunDelegate(delegate
                {
                    foreach (MeshDrawCall call in Mesh.DrawCallList)
                    {
                        Mesh.DrawWithPass(call);
                    }
                    DrawManager.Instance.Run();
                }));

                Mesh.DrawCallList.Clear();

                RTManager.VisibilityRT.Render(new RunDelegate(delegate
                {
                    // Render team vision. Only units visible to the local player are rendered
                    foreach (var player in Program.RootScene.Players)
                    {
                        BasePlayer pl = player;

                        // When a player is inactive but its alternative player is active, the
                        // alternative player's team and position decide whether vision is drawn.
                        // The original player still renders it.
                        if (!player.IsActive && player.AlternativePlayer != null && player.AlternativePlayer.IsActive)
                        {
                            pl = player.AlternativePlayer;
                        }

                        if (pl.Team == MultiplayerSystem.Instance.OwnCharacter.Team)
                        {
                            if ((cam.Target - pl.Position).LengthSquared < squaredRenderDistance)
                            {
                                player.RenderVisibility();
                            }
                        }
                    }

                    foreach (var ent in visionExtensionUnits)
                    {
                        BaseUnit visionUnit = ent as BaseUnit;
                        if (visionUnit != null)
                        {
                            Circle.DrawFilled(ent.PositionInterpolated, visionUnit.ViewRadius, Color.White);
                        }
                    }

                    // DrawManager runs only when discs were queued above.
                    if (visionExtensionUnits.Count > 0)
                        DrawManager.Instance.Run();
                }));

                RTManager.FinalSceneImage.Draw(Screen.Area);
            }

            // The queued bars appear only in the game scene, and only while the HUD is visible or
            // the mode is Spectators.
            SoulcraftArena.UI.Scenes.GameScene gamescene = Program.OverrideScene as SoulcraftArena.UI.Scenes.GameScene;
            if (gamescene != null)
            {
                if (gamescene.PlayerHud.Visible || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Spectators)
                {
                    // Draw HealthBars on top
                    foreach (HealthBar healthBar in creepHealthBarsToDraw)
                    {
                        healthBar.Draw();
                    }
                    foreach (HealthBar healthBar in playerHealthBarsToDraw)
                    {
                        healthBar.Draw();
                    }
                }
            }

            // Cleared on every frame, even when nothing was drawn, so stale bars never carry over.
            playerHealthBarsToDraw.Clear();
            creepHealthBarsToDraw.Clear();

            //DumpPathing
            if (Input.Keyboard.GetState(KeyboardButton.rctrl) == InputState.Pressed)
            {
                // Holding right Ctrl draws, for each lane creep, one box at its last target point
                // and another at its target waypoint, if it has one.
                ForEachEntity(
                    (entity) =>
                    {
                        if (entity is BaseLaneCreep)
                        {
                            BaseLaneCreep creep = ((BaseLaneCreep)entity);

                            Matrix lastTargetMatrix = Matrix.CreateTranslation(creep.LastTargetPoint);
                            serverBox.Draw(ref lastTargetMatrix);

                            if (creep.TargetWayPoint != null)
                            {
                                Matrix targetMatrix = Matrix.CreateTranslation(creep.TargetWayPoint.Position);
                                localBox.Draw(ref targetMatrix);
                            }
                        }

                        return true;
                    }
                );
            }
        }

        #region Content Loading

        /// <summary>
        /// Picks the visible entity or sub-pickable whose picking box the ray hits and whose
        /// position lies nearest the ray origin. With EditPathNodes on, path nodes are also
        /// candidates. Distance is measured to the object's position, not to the hit point.
        /// Sub-pickables are tested even when their entity is hidden. Objects in ignoreList are
        /// never chosen.
        /// </summary>
        public bool RayCast(Ray ray, out IPickable selectedObject, List<IPickable> ignoreList)
        {
            if (!ray.Direction.IsNormalized)
            {
                ray.Direction.Normalize();
            }

            if (ignoreList == null)
                ignoreList = new List<IPickable>();

            List<IPickable> testedObjects = new List<IPickable>();

            selectedObject = null;
            IPickable foundObject = null;

            var currentObjectDistanceSquared = 0f;

            Vector intersection = Vector.Zero;

            ForEachEntity(
                delegate(BaseEntity entity)
                {
                    if (entity.IsVisible && Intersection.RayBoxIntersection(ray, entity.PickingBox.Min, entity.PickingBox.Max))
                    {
                        testedObjects.Add(entity);
                        var distanceSquared = (entity.Position - ray.Position).LengthSquared;
                        // The foundObject == null test lets the first hit win regardless of
                        // distance, because the running distance starts at 0.
                        if (distanceSquared < currentObjectDistanceSquared || foundObject == null)
                        {
                            if (!ignoreList.Contains(entity))
                            {
                                currentObjectDistanceSquared = distanceSquared;
                                foundObject = entity;
                            }
                        }
                    }

                    entity.ForEachPickable(
                        delegate(IPickable pickable)
                        {
                            if (Intersection.RayBoxIntersection(ray, pickable.PickingBox.Min, pickable.PickingBox.Max))
                            {
                                testedObjects.Add(pickable);
                                var distanceSquared = (pickable.Position - ray.Position).LengthSquared;
                                if (distanceSquared < currentObjectDistanceSquared || foundObject == null)
                                {
                                    if (!ignoreList.Contains(pickable))
                                    {
                                        currentObjectDistanceSquared = distanceSquared;
                                        foundObject = pickable;
                                    }
                                }
                            }
                            return true;
                        }
                    );

                    return true;
                }
            );

            IPickable intersectedPathnode;

            if (Setup.EditPathNodes)
            {
                if (Pathfinder.RayCast(ray, out intersectedPathnode, out intersection))
                {
                    testedObjects.Add(intersectedPathnode);
                    var distanceSquared = (intersectedPathnode.Position - ray.Position).LengthSquared;

                    if (distanceSquared < currentObjectDistanceSquared || foundObject == null)
                    {
                        if (!ignoreList.Contains(intersectedPathnode))
                        {
                            currentObjectDistanceSquared = distanceSquared;
                            foundObject = intersectedPathnode;
                        }
                    }
                }
            }

            // Shrinks the caller's ignoreList to the objects this ray hit, so entries the ray
            // missed are dropped from the caller's list.
            ignoreList.RemoveAll(
                delegate(IPickable pickable)
                {
                    return !testedObjects.Contains(pickable);
                }
            );

            selectedObject = foundObject;
            return selectedObject != null;
        }

        /// <summary>
        /// Gathers wall hits from every level part and returns the one with the smallest positive
        /// distance. Example: hits at −2, 5 and 3 return the one at 3. With no positive hit, it
        /// returns false and zero vectors.
        /// </summary>
        public bool RayWallCastNearest(Ray ray, out Vector intersection, out Vector normal)
        {
            if (!ray.Direction.IsNormalized)
            {
                ray.Direction.Normalize();
            }

            intersection = Vector.Zero;
            normal = Vector.Zero;

            List<RayCollisionInfo> info = new List<RayCollisionInfo>();

            foreach (var levelPart in levelParts)
            {
                List<RayCollisionInfo> colls = new List<RayCollisionInfo>();
                levelPart.RayCastWallAll(ray, out colls);

                info.AddRange(colls);
            }

            bool result = false;
            if (info.Count > 0)
            {
                float distance = float.MaxValue;
                foreach (var c in info)
                {
                    if (c.Distance > 0)
                    {
                        if (c.Distance < distance)
                        {
                            distance = c.Distance;
                            intersection = c.Position;
                            normal = c.Normal;
                        }
                    }
                }

                result = distance < float.MaxValue;
            }

            return result;
        }

        /// <summary>
        /// Returns the first hit in level part order, which is not necessarily the nearest. With no
        /// hit, it returns false and zero vectors.
        /// </summary>
        public bool RayGroundCast(Ray ray, out Vector intersection, out Vector normal)
        {
            if (!ray.Direction.IsNormalized)
            {
                ray.Direction.Normalize();
            }

            intersection = Vector.Zero;
            normal = Vector.Zero;

            foreach (var levelPart in levelParts)
            {
                if (levelPart.RayCast(ray, out intersection, out normal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects warnings: a missing spawn point for team 1 or 2, leftover sun or player
        /// entities, and lane creep spawners without an enemy or spawn points. Entities still in
        /// the add queue are not checked.
        /// </summary>
        public List<string> ValidateLevel()
        {
            List<string> warnings = new List<string>();

            if (GetPlayerSpawnPointCount(1) <= 0 || GetPlayerSpawnPointCount(2) <= 0)
            {
                warnings.Add("SPAWNPOINTS: You do not have a spawnpoint set!");
            }

            ForEachEntity(
                (entity) =>
                {
                    if (entity as SunEntity != null)
                    {
                        warnings.Add("SunEntity found: You should not leave any SunEntities inside the level.");
                    }

                    if (entity as BasePlayer != null)
                    {
                        warnings.Add("BasePlayer found: You should not leave any Player entities inside the level.");
                    }

                    LaneCreepSpawner spawner = entity as LaneCreepSpawner;
                    if (spawner != null)
                    {
                        if (spawner.EnemyToSpawn == null)
                        {
                            warnings.Add("EnemyToSpawn in " + spawner.Name + " is not set.");
                        }

                        if (spawner.SpawnPointList == null || spawner.SpawnPointList.Count == 0)
                        {
                            warnings.Add("SpawnPoints in " + spawner.Name + " are not set.");
                        }
                    }

                    return true;
                }
            );

            // The closing banner is added only when at least one warning exists, so an empty list
            // means the level passed.
            if (warnings.Count > 0)
            {
                warnings.Add("PLEASE FIX THE WARNINGS IN THE LEVEL TO PREVENT COMPATIBILITY CRASHES!");
            }

            return warnings;
        }

        /// <summary>
        /// Reads the level attributes, the pathfinder, the level parts and then the entities. A
        /// node that is missing or has the wrong name only logs a warning: nothing is loaded, and
        /// InitializeBlocks does not run.
        /// </summary>
        public void Load(XmlNode node)
        {
            if (node != null && node.Name.Equals(LevelKeyword))
            {
                XmlInfo info = new XmlInfo(node);

                // Set up LevelPart
                levelPartOffset = Vector.FromString(node.GetAttribute(LevelPartOffsetProperty, false));

                LightDirection = Vector.FromString(node.GetAttribute(LightDirectionProperty, false));
                // Each optional block below is read only when info.CheckVersion passes for its
                // number. Otherwise, the values set before Load stay in place.
                if (info.CheckVersion(85))
                {
                    AmbientColor = Color.FromString(node.GetAttribute(AmbientLightColorProperty, false));
                    LightColor = PreciseColor.FromString(node.GetAttribute(LightColorProperty, false));
                }
                else
                {
                    AmbientColor = Light.DefaultAmbientColor;
                    LightColor = Light.DefaultDirectionalColor;
                }

                var baseCameraRotation = 45.0f;
                // If the attribute is missing or cannot be parsed, the setter is skipped and
                // CameraRotation keeps its current value.
                if (float.TryParse(node.GetAttribute(CameraRotationProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out baseCameraRotation))
                {
                    CameraRotation = baseCameraRotation;
                }

                if (info.CheckVersion(7))
                {
                    AmbientSoundName = node.GetAttribute(AmbientSoundNameProperty, false);
                    AmbientSoundVolume = Single.Parse(node.GetAttribute(AmbientSoundVolumeProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }

                if (info.CheckVersion(41))
                {
                    CameraRotationList = info.ListFromXml<FloatWrapper>(node, CameraRotationListProperty);
                }

                if (info.CheckVersion(132))
                {
                    colorCorrectionLutTexture = node.GetAttribute(ColorCorrectionLutTextureKeyword, false);
                }

                if (info.CheckVersion (135))
                {
                    FogColor = Color.FromString (node.GetAttribute (FogColorProperty, false));
                    FogStart = float.Parse(node.GetAttribute (FogStartProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                    FogEnd = float.Parse(node.GetAttribute (FogEndProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                }

                if (info.CheckVersion (136))
                {
                    GlowScale = float.Parse (node.GetAttribute (GlowScaleProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                    GlowColorThreshold = float.Parse (node.GetAttribute (GlowColorThresholdProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                }

                // Only with HdPhysics are the wind and player physics effect values read. All
                // force fields are then replaced by one new enabled wind field.
                if (Setup.HdPhysics)
                {
                    WindForce = Vector.FromString(node.GetAttribute(WindForceProperty, false));
                    MaxWindVariation = Single.Parse(node.GetAttribute(MaxWindVariationProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
                    MaxWindMass = Single.Parse(node.GetAttribute(MaxWindMassProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);

                    Physics.RemoveAllForceFields();

                    ForceField windForceField = Physics.CreateWindForceField(new Vector(0.5f, 0.5f, 9.5f), 0.3f, 1.05f);

                    windForceField.Enabled = true;

                    PlayerPhysicEffectName = node.GetAttribute(PlayerPhysicEffectNameProperty, false);
                    PlayerPhysicEffectOffset = Vector.FromString(node.GetAttribute(PlayerPhysicEffectOffsetProperty, false));
                }

                XmlNode pathfinderNode = node.GetChild("Pathfinder", false);
                // The pathfinder read from the file replaces the one created in the constructor.
                Pathfinder = info.LoadFromXml<Pathfinder>(pathfinderNode);

                var readLevelParts = info.ListFromXml<LevelPart>(node, LevelPartsKeyword);
                foreach (var levelPart in readLevelParts)
                {
                    AddLevelPart(levelPart);
                }

                // Runs after the parts are added, so the grid covers their bounds, and before any
                // entity is added, because it creates the queues Add uses.
                InitializeBlocks();

                // Set up entites
                XmlNode entitiesNode = node.GetChild(EntitiesKeyword, false);
                foreach (var childNode in entitiesNode.Children)
                {
                    BaseEntity entity = info.LoadFromXml<BaseEntity>(childNode);
                    if (entity == null) continue;
                    // A client unloads and skips every synced entity from the file. A server
                    // registers synced entities with the ObjectManager before placing them.
                    if (entity.Sync != SyncMode.None)
                    {
                        if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
                        {
                            entity.Unload();
                            continue;
                        }
                        else if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
                        {
                            MultiplayerSystem.Instance.ObjectManager.AddToLevelList(entity);
                        }
                    }
                    entity.ParentLevel = this;

                    if (entity as BaseUnit != null)
                    {
                        BaseUnit unit = (BaseUnit)entity;
                        unit.IsVisible = true;
                    }

                    // Spawn points are registered at once, so spawn lookups work before the queued
                    // adds are processed.
                    if (entity as PlayerSpawnPoint != null)
                    {
                        var spawn = (PlayerSpawnPoint)entity;
                        playerSpawnPointsPerTeam[(int)spawn.Team].Add(spawn);
                    }

                    Add(entity);
                }

                info.LoadSaveFinished();
            }
            else
            {
                Log.Warning("Invalid level encountered, aborting load. Forgot to recompile content after creating new levelfile?");
            }
        }

        /// <summary>
        /// A name ending in ".xml" or containing a slash or backslash is loaded as a file path.
        /// Anything else is loaded as named XML content.
        /// </summary>
        public void Load(string levelName)
        {
            if (levelName.EndsWith(".xml") || levelName.Contains("/") || levelName.Contains("\\"))
            {
                XmlNode node = XmlNode.LoadFile(levelName);
                Load(node);
            }
            else
            {
                XmlContent levelFile = new XmlContent(levelName);

                Load(levelFile.XmlData);
            }
        }

        /// <summary>
        /// Writes every level attribute in invariant culture, stamped with XmlVersion, followed by
        /// the camera rotations, the level parts, the entities and the pathfinder. The wind values
        /// are always written, even though Load reads them only with HdPhysics.
        /// </summary>
        public void Save(string filename)
        {
            XmlNode node = new XmlNode(LevelKeyword, true);
            XmlInfo info = new XmlInfo(node, XmlVersion, LoadSaveMode.Save);

            // Write level part attributes
            node.AddAttribute(LevelPartOffsetProperty, LevelPartOffset.ToString());

            // Write light attributes
            node.AddAttribute(LightDirectionProperty, LightDirection.ToString());
            node.AddAttribute(LightColorProperty, LightColor.ToString());
            node.AddAttribute(AmbientLightColorProperty, AmbientColor.ToString());
            node.AddAttribute(CameraRotationProperty, CameraRotation.ToString(CultureInfo.InvariantCulture.NumberFormat));

            node.AddAttribute(WindForceProperty, WindForce.ToString());
            node.AddAttribute(MaxWindVariationProperty, MaxWindVariation.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(MaxWindMassProperty, MaxWindMass.ToString(CultureInfo.InvariantCulture.NumberFormat));

            node.AddAttribute(PlayerPhysicEffectNameProperty, PlayerPhysicEffectName);
            node.AddAttribute(PlayerPhysicEffectOffsetProperty, PlayerPhysicEffectOffset.ToString());

            // Write ambient sound attribtues
            node.AddAttribute(AmbientSoundNameProperty, AmbientSoundName);
            node.AddAttribute(AmbientSoundVolumeProperty, AmbientSoundVolume.ToString(CultureInfo.InvariantCulture.NumberFormat));

            node.AddAttribute (ColorCorrectionLutTextureKeyword, colorCorrectionLutTexture);

            node.AddAttribute (FogColorProperty, FogColor.ToString ());
            node.AddAttribute (FogStartProperty, FogStart.ToString (CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute (FogEndProperty, FogEnd.ToString (CultureInfo.InvariantCulture.NumberFormat));
            
            node.AddAttribute (GlowScaleProperty, GlowScale.ToString (CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute (GlowColorThresholdProperty, GlowColorThreshold.ToString (CultureInfo.InvariantCulture.NumberFormat));
            
            // Write Camera Rotations
            info.ListToXml<FloatWrapper>(node, CameraRotationListProperty, CameraRotationList);

            info.ListToXml<LevelPart>(node, LevelPartsKeyword, levelParts);

            // Write level parts
            XmlNode entitiesNode = node.AddChild(EntitiesKeyword);

            // Players are never written, and entities still waiting in the add queue are not
            // saved.
            ForEachEntity(entity => { if ((entity as SoulcraftArena.Entities.Units.Player.BasePlayer) == null) entity.SaveToXml(entitiesNode, info); return true; });
            
            Pathfinder.SaveToXml(node, info);
            info.LoadSaveFinished();

            node.Save(filename);
        }

        /// <summary>
        /// Clears physics, unloads every placed entity and level part, kills active effects and
        /// camera modifiers, stops music and ambient sound, disposes the camera, and clears the
        /// physic system.
        /// </summary>
        public void Unload()
        {
            Delta.PhysicsEngine.Physics.Clear();

            ForEachEntity(entity => { if (entity == null) return true; entity.Unload(); return true; });

            foreach (var levelPart in levelParts)
            {
                levelPart.Unload();
            }

            Effect.KillAllActives();
            CameraModifier.DeactivateAll();

            if (playingMusic != null)
            {
                SoulcraftArena.Engine.Music.Stop(playingMusic);
                playingMusic = null;
            }

            if (ambientSound != null)
            {
                SoulcraftArena.Engine.Sound.Stop(ambientSound);
                ambientSound = null;
            }

            if (PlayerCamera != null)
            {
                PlayerCamera.Dispose();
            }

            PhysicSystem<PhysicEntity>.Instance.Clear();
        }

        #endregion Content Loading

        /// <summary>
        /// Kills every enemy outside Team0 and Neutral with magical damage of health / 0.375 + 1.
        /// Example: 300 health gives 801 damage.
        /// </summary>
        public void KillAllEnemies()
        {
            ForEachEntity((BaseEntity entity) =>
            {
                BaseEnemy enemy = entity as BaseEnemy;
                if (enemy != null && enemy.Team != UnitTeam.Team0 && enemy.Team != UnitTeam.Neutral)
                {
                    enemy.KillUnit(null, new SoulcraftArena.Engine.Damage(enemy.StatProperties.GetStat(StatType.Health) / 0.375f + 1, null, DamageType.Magical));
                }
                return true;
            });
        }

        /// <summary>
        /// Set only through IsPaused, which ignores writes on clients.
        /// </summary>
        private bool isPaused;
        private List<BasePlayer> spectatingPlayers;
        /// <summary>
        /// Seconds left before the welcome sound plays; the constructor sets it to 4 and Tick
        /// counts it down.
        /// </summary>
        private float playWelcomeSoundRemainingTime;
    }
}
