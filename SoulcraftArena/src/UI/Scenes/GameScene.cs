/*
 * Runs one arena match as a UI scene on client, single-player and server processes, driving a
 * game-state machine from its per-frame Tick. ChangeGameState only records a pending state, and
 * ExecuteGameStateChange applies it at the end of Tick, so panels, camera and player controls
 * switch in one place. Finished states report back through GameStateFinished, which picks the
 * follow-up state. Tick also pumps the multiplayer system and level, watches disconnects and idle
 * servers and drives the low-health warning. Draw and DrawControl render the level and overlays;
 * client UI exists only when not running as the server.
 */
using System;
using System.Collections.Generic;
using Delta.ContentSystem.Graphics;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.InputSystem.Devices;
using Delta.InputSystem.interfaces;
using Delta.Platforms.MonoDroid;
using Delta.Platforms.MonoDroid.AdMob;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.Rendering.Enums;
using Delta.Rendering.Models;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Controller;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Achievements;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Session;
using SoulcraftArena.Effects;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.InGame;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.UI.Scenes
{
    [HideFromEditor]
    public class GameScene : NotificationScene, IGameSateFinishedListener
    {
        #region Internal Classes
        /// <summary>
        /// Fixed camera target for the Creator observer view; the interpolated properties return
        /// the raw values, so a camera following it sees no smoothing between updates.
        /// </summary>
        private class LevelTarget : IPositionDirection
        {
            #region IPositionDirection Implementation

            public Vector Position { get; set; }

            public Vector PositionInterpolated => Position;

            public Vector Direction { get; set; }

            public Vector DirectionInterpolated => Direction;

            #endregion
        }
        #endregion

        #region Constants
        public const float BorderOffset = 0.015f;

        /// <summary>
        /// Health fraction at or below which the low-health border and HUD warning appear; Tick
        /// scales the warning from zero at this value up to full strength at half of it (20%
        /// health).
        /// </summary>
        public const float WarningPercentage = 0.4f;    // 40% health

        /// <summary>
        /// Seconds used as the duration of the Result, ExitPending and Debriefing states in the
        /// constructor's state table.
        /// </summary>
        public const float GameResultDuration = 15f;

        public static readonly string MenuOpenSoundName = "itemshop";
        public static readonly string MenuCloseSoundName = "itemshop";
        public static readonly string PauseToggleSoundName = "itemshop";

        /// <summary>
        /// Slots of the bottom-row buttons in Input.Generic.Buttons; the values match the
        /// availableButtons array that ChangeActivatedMicroGamepadButton walks in the order 0, 1,
        /// 2, 4, 3, 39.
        /// </summary>
        public enum BottomRowButtonIndex
        {
            FirstSkill = 0,
            SecondSkill = 1,
            ThirdSkill = 2,
            FouthSkill = 4,
            Titan = 3,
            TeleportHome = 39
        }
        #endregion

        #region Private Fields
        // level data
        public int CurrentUnbalanceCountdown = 0;
        /// <summary>
        /// While true, every Tick calls ShowUnbalanceTimerMessage, which lowers
        /// CurrentUnbalanceCountdown once per second and clears this flag when the countdown
        /// reaches zero; Draw shows the remaining time on clients.
        /// </summary>
        public bool IsUnbalanceTimerCounting = false;
        private Mesh serverBox = Mesh.CreateBox("server", 1.0f, 1.0f, 1.0f, new MaterialData()
        {
            ShaderName = "TexturedShader3D",
            DiffuseMapName = "DarkMeleeDiffuse"
        });

        private Mesh localBox = Mesh.CreateBox("local", 1.0f, 1.0f, 1.0f, new MaterialData()
        {
            ShaderName = "TexturedShader3D",
            DiffuseMapName = "LightMeleeDiffuse"
        });

        /// <summary>
        /// Tracker processors created in the constructor and registered with the level's
        /// GameTracker; GameTimeProcessor.GameTime also drives the late-join check in Run and is
        /// reset on ResetGameMode.
        /// </summary>
        public GameTimeProcessor GameTimeProcessor;
        public TeamKillsProcessor TeamKillsProcessor;
        public TeamPointProcessor TeamPointProcessor;
        #endregion

        #region Public Properties
        /// <summary>
        /// Looks up the root scene's keyboard popup each time and reports false when no instance
        /// exists.
        /// </summary>
        public bool IsKeyboardOpen
		{
			get
			{
                KeyboardPopup keyboardPopUp = Program.RootScene.GetUIInstance<KeyboardPopup>();
				return keyboardPopUp != null && keyboardPopUp.IsOpen;
			}
		}
        
        public bool GameHasStarted;
        public IngameFullScreenPage HeroChoiceMenu;
        /// <summary>
        /// Pending state written by ChangeGameState and consumed by ExecuteGameStateChange;
        /// Undefinied here means no change is waiting.
        /// </summary>
        private GameStateType nextGameState;
        /// <summary>
        /// State now active; it starts as Undefinied, which GameStateTick skips and which a server
        /// Tick turns into ServerIdle.
        /// </summary>
        private GameStateType currentGameStateType;
        public int XpBoostCount = 0;

        public SoulcraftLevel currentLevel;

        public Hud PlayerHud => playerHud;
        public GameStateType CurrentGameStateType => currentGameStateType;
        /// <summary>
        /// One GameState per state type, built once in the constructor; GameStateTick and
        /// GetGameState index it directly, so a type without an entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<GameStateType, GameState> gameStateMap;
        private EndGamePanel gameEndPanel;
        /// <summary>
        /// State a server returns to when a client joins during ServerIdle; written just before
        /// ServerIdle is requested.
        /// </summary>
        private GameStateType lastGameState;
        private ResultPanel resultPanel;
        private Hud playerHud;
        private ScreenBorderPanel lowHealthBorder;
        private IngameHeroChoiceMenu ingameHeroChoiceMenu;
        private DebriefingChatPanel debriefingChatPanel;
        /// <summary>
        /// Advances only while health is at or below WarningPercentage, so the blink phase resumes
        /// where it stopped when health drops again.
        /// </summary>
        private float blinkTime;
        private float warningAlpha;
        private float warningStrength;
        // colorvalue ranges from 0 -> 1 -> 0
        private float colorValue;
        private float idleTimeRunning;
        private IngameMessageEffect disconnectedMessageEffect;
        private IngameMessageEffect teamBalanceResetMessageEffect;
        /// <summary>
        /// Guards the one-time processing of delayed events on clients.
        /// </summary>
        private bool gameJustStarted;
        /// <summary>
        /// Seconds a client has been disconnected; Tick adds to it and leaves the match past 10
        /// seconds, and Draw sets it back to zero once connected again during Run or HeroSelection.
        /// </summary>
        private float disconnectedTimer;
        /// <summary>
        /// Set on the first Tick whether or not the current camera is a SoulcraftCamera, so the
        /// lookup happens once; if gameCamera was null then, the camera helpers keep returning
        /// early.
        /// </summary>
        private bool gameCameraAcquired;
        private SoulcraftCamera gameCamera;
        /// <summary>
        /// Counted up each time End finishes; the server compares it with the game mode's
        /// RoundsBeforeShutdown to decide between a new round and exiting.
        /// </summary>
        private int matchesCount;
        private bool serverNotSwitchingToIdleLogShown;
        private bool alreadyShownAnInterstitial;
        private InterstitialManager interstitialManager;
        public Cursor Cursor { get; private set; }
        public TextBox chatBox;
        public bool IsSurrenderConfirmed { get; private set; }
        /// <summary>
        /// Set once a hero choice is accepted locally; Tick requests Start as soon as the own
        /// character no longer waits for hero selection.
        /// </summary>
        public bool WaitingForChangeSuccess { get; set; }
        /// <summary>
        /// Set to 5.5 seconds when a client enters Result and counted down by Tick until it is no
        /// longer positive.
        /// </summary>
        private float showInterstitialTimeout;
        /// <summary>
        /// Armed by the constructor and on every Start tick, and cleared by the first Run tick with
        /// positive game time, so the late-join check happens once per match.
        /// </summary>
        public bool checkIfJoiningMatchInProgress;
        /// <summary>
        /// Created by ResetCameraView(true); DrawControl keeps the camera on it in Creator mode.
        /// </summary>
        private LevelTarget tvObserverCameraTarget;
        #endregion


        #region Public Methods

        /// <summary>
        /// Builds the state table and trackers, hands the player list to the level and, unless
        /// running as the server, creates the client UI that InitializeCustomElements later adds to
        /// the scene.
        /// </summary>
        public GameScene(SoulcraftLevel level, IList<BasePlayer> players) : base(false)
        {
            // Clears the interstitial flags so the new scene starts with no ad marked as shown or
            // active.
            alreadyShownAnInterstitial = false;
            AdMobInterstitialHelper.isInterstitialAdActive = false;
            this.interstitialManager = new InterstitialManager();
            HorizontalAlignment = HorizontalAlignmentType.Stretch;
            VerticalAlignment = VerticalAlignmentType.Stretch;
            Background = null;
            currentLevel = level;
            currentLevel.Players = players;

            // The current state is Undefinied and HeroSelection is pending, so the first
            // ExecuteGameStateChange always performs a real transition.
            currentGameStateType = GameStateType.Undefinied;
            nextGameState = GameStateType.HeroSelection;
            gameStateMap = new Dictionary<GameStateType, GameState>();
            // Durations are seconds: PositiveInfinity marks states left only through an explicit
            // ChangeGameState, while zero is used for the pass-through states Start, ResetGameMode
            // and Exit.
            gameStateMap.Add(GameStateType.Paused, new GameState(GameStateType.Paused, this)
            {
                Duration = float.PositiveInfinity
            });
            gameStateMap.Add(GameStateType.HeroSelection, new GameState(GameStateType.HeroSelection, this)
            {
                Duration = float.PositiveInfinity
            });
            gameStateMap.Add(GameStateType.Start, new GameState(GameStateType.Start, this)
            {
                Duration = 0.0f
            });
            gameStateMap.Add(GameStateType.Run, new GameState(GameStateType.Run, this)
            {
                Duration = float.PositiveInfinity
            });
            gameStateMap.Add(GameStateType.End, new GameState(GameStateType.End, this)
            {
                Duration = 5.0f
            });
            gameStateMap.Add(GameStateType.Result, new GameState(GameStateType.Result, this)
            {
                Duration = GameResultDuration
            });
            gameStateMap.Add(GameStateType.ResetGameMode, new GameState(GameStateType.ResetGameMode, this)
            {
                Duration = 0f
            });
            // When ServerIdle finishes and still no client is connected, GameStateFinished moves
            // on to ExitPending.
            gameStateMap.Add(GameStateType.ServerIdle, new GameState(GameStateType.ServerIdle, this)
            {
                Duration = 60.0f
            });
            gameStateMap.Add(GameStateType.ExitPending, new GameState(GameStateType.ExitPending, this)
            {
                Duration = GameResultDuration
            });
            gameStateMap.Add(GameStateType.Exit, new GameState(GameStateType.Exit, this)
            {
                Duration = 0.0f
            });
            gameStateMap.Add(GameStateType.Debriefing, new GameState(GameStateType.Debriefing, this)
            {
                Duration = GameResultDuration
            });

            this.disconnectedTimer = 0;
            this.idleTimeRunning = 0;
            GameHasStarted = false;
            this.gameJustStarted = false;

            // initialize game trackers
            if (GameTimeProcessor == null)
            {
                // The fields are still unset in a new instance, so each scene creates and
                // registers its own processors with the level's tracker.
                GameTimeProcessor = new GameTimeProcessor();
                currentLevel.GameTracker.AddProcessor(GameTimeProcessor);
            }

            if (TeamKillsProcessor == null)
            {
                TeamKillsProcessor = new TeamKillsProcessor();
                currentLevel.GameTracker.AddProcessor(TeamKillsProcessor);
            }

            if (TeamPointProcessor == null)
            {
                TeamPointProcessor = new TeamPointProcessor();
                currentLevel.GameTracker.AddProcessor(TeamPointProcessor);
            }

            // Servers build no UI, so the HUD, menus, panels and cursor exist only off the server;
            // most later uses are null-checked or sit inside a !IsServer branch.
            if (!MultiplayerSystem.IsServer)
            {
                // create the hero choice menu
                playerHud = new Hud(MultiplayerSystem.Instance.OwnCharacter);

                HeroChoiceMenu = new IngameFullScreenPage();

                ingameHeroChoiceMenu = new IngameHeroChoiceMenu();

                lowHealthBorder = new ScreenBorderPanel("BloodLeft", "BloodTop", "BloodRight", "BloodBottom");

                gameEndPanel = new EndGamePanel(true);

                resultPanel = new ResultPanel(true);

                // DEBRIEFING UI
                debriefingChatPanel = new DebriefingChatPanel(true);

                // create the standard cursor for the ingame
                Cursor = new Cursor();
            }

            // others
            chatBox = new TextBox();
            // The chat box is created empty and hidden on every kind of process.
            chatBox.Text = "";
            chatBox.Visible = false;

            // Armed so the first Run tick with game time checks whether this player joined a match
            // already in progress.
            checkIfJoiningMatchInProgress = true;
        }

        /// <summary>
        /// Returns early when already open so the hooks and the hero-selection request are not
        /// applied twice; otherwise it makes this the override scene, hooks the home button,
        /// configures the hero page and requests HeroSelection.
        /// </summary>
        public override void Open()
        {
            if (IsOpen)
            {
                return;
            }

            base.Open();

            if (Cursor != null)
            {
                Cursor.ImageType = CursorImageType.Default;
            }

            ActiveInputElements = null;
            HighlightElements = null;

            Program.OverrideScene = this;

            // Hooked here and unhooked in Close, so the home button stops all sounds only while a
            // match scene is open.
            MonoDroidActivity.OnHomeButtonPressed = OnHomeButtonPressed;

            if (HeroChoiceMenu != null)
            {
                HeroChoiceMenu.BackButton.Visible = false;
                // Only the confirm action is wired; it calls OnConfirmHeroSelection, which starts
                // the wait for the new hero to be accepted.
                HeroChoiceMenu.AddButtonAction(ButtonPosition.Confirm, OnConfirmHeroSelection);
                HeroChoiceMenu.LeftButton.Visible = false;
                HeroChoiceMenu.CentreButton.Visible = false;
                HeroChoiceMenu.ConfirmButton.ButtonLabel.Text = Localization.Get("button_choose");
            }

            if (playerHud != null)
            {
                playerHud.MoveMouseStick.UsedCursor = Cursor;
            }

            // Music stops on entering the match; the Result state later plays the game mode's win
            // or lose track through Sound.
            Music.Stop();

            // A server turns this request into Start; either way it is applied at the end of the
            // next Tick, not here.
            ChangeGameState(GameStateType.HeroSelection);
        }

        /// <summary>
        /// Adds the cursor graphics to the base scene's preload data; a server has no cursor and
        /// adds nothing.
        /// </summary>
        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            // preload the standard cursor for the ingame
            if (Cursor != null)
            {
                Cursor.GetPreloadData(data);
            }
        }

        /// <summary>
        /// One frame in order: micro-gamepad cycling, one-time camera lookup, base tick, network
        /// and level update, client timers, low-health warning, surrender and server idle checks,
        /// then the state tick followed by applying any pending change.
        /// </summary>
        protected override void Tick()
        {
            // On a micro gamepad, releasing the right throw button moves the active bottom-row
            // button to the next usable skill.
            if (Delta.InputSystem.Input.GamePad.IsMicroGamePad)
            {
                if (Delta.InputSystem.Input.GamePad.GetState(GamePadButton.RightThrowButton) == InputState.Released)
                {
                    ChangeActivatedMicroGamepadButton();
                }
            }

            // acquire game camera at runtime after it is intialized
            if (!gameCameraAcquired)
            {
                // The camera is looked up here rather than in the constructor; the as-cast leaves
                // gameCamera null if the current camera is another type.
                gameCamera = BaseCamera.Current as SoulcraftCamera;
                gameCameraAcquired = true;
            }

            base.Tick();

            // update new cursor
            if (Cursor != null)
            {
                Cursor.Update();
            }

            // switch to HeroSelection when last character change was possible
            if (WaitingForChangeSuccess)
            {
                // Polls until the own character exists and no longer waits for hero selection,
                // then requests Start once and stops waiting.
                if (MultiplayerSystem.Instance.OwnCharacter != null && !MultiplayerSystem.Instance.OwnCharacter.WaitingForHeroSelection)
                {
                    WaitingForChangeSuccess = false;
                    ChangeGameState(GameStateType.Start);
                }
            }

            // tick level
            if (!MultiplayerSystem.Instance.WaitForBufferFill)
            {
                // In client mode Process runs at least once and keeps running while
                // StoredUpdateCount is above CurrentBufferSize, so a backlog of updates is worked
                // off in a single frame.
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
                {
                    // adapt client buffer size dynamically instead of waiting until the last message has been received
                    // this allows processing data packets at a higher speed if the buffer is too full

                    // store number of loops
                    int loopCount = 0;

                    do
                    {
                        MultiplayerSystem.Instance.Process();
                        loopCount++;
                    }
                    while (MultiplayerSystem.Instance.StoredUpdateCount > MultiplayerSystem.Instance.CurrentBufferSize);

                    // if we needed to process enough messages to fill x buffer sizes, the client seems to be too slow. Increase buffer!

                    if (loopCount > 10)
                    {
                        // Only after more than 10 Process calls in one frame is the engine's
                        // preparing tick count reset; ten or fewer leave it untouched.
                        Delta.Engine.Application.ResetPreparingTickCount();
                    }

                    // Client order: level tick, multiplayer tick, send, then the frame's level
                    // state is stored in the history.
                    currentLevel.Tick();
                    MultiplayerSystem.Instance.Tick();
                    MultiplayerSystem.Instance.Send();

                    currentLevel.AddDataToHistory();
                }
                else
                {
                    // Other modes process incoming data first, then tick the level and network and
                    // send; of these, only non-server modes keep level history.
                    MultiplayerSystem.Instance.Process();
                    currentLevel.Tick();
                    MultiplayerSystem.Instance.Tick();

                    MultiplayerSystem.Instance.Send();

                    if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
                    {
                        // fill (limited or unlimited) history size
                        currentLevel.AddDataToHistory();
                    }
                }
            }
            else
            {
                // While the buffer is still filling, only buffering is ticked and the level does
                // not advance.
                MultiplayerSystem.Instance.TickBuffering();
            }

            if (IsUnbalanceTimerCounting)
            {
                ShowUnbalanceTimerMessage();
            }

            // A client disconnected for more than 10 seconds in a row leaves through ReturnToMenu,
            // which closes this scene.
            if (MultiplayerSystem.IsClient)
            {
                if (!MultiplayerSystem.Instance.IsConnected())
                {
                    disconnectedTimer += Delta.Engine.Time.TickDelta;

                    if (disconnectedTimer > 10.0f)
                    {
                        ReturnToMenu();
                    }
                }

                // process delayed events after game got started and wait one tick
                if (!GameHasStarted && !gameJustStarted)
                {
                    // The flag is set before processing, so delayed events are handled once per
                    // scene while GameHasStarted is still false.
                    gameJustStarted = true;

                    MultiplayerSystem.Instance.EventManager.ProcessDelayedEvents();
                }
            }

            if (!MultiplayerSystem.IsServer)
            {
                // Both values are reset every tick, so the border and HUD drop the warning as soon
                // as health rises above the threshold.
                warningStrength = 0.0f;
                warningAlpha = 0.0f;
                // (sin + 1) / 4 keeps colorValue between 0 and 0.5, so the blink adds at most 0.5
                // to the base 0.5 before strength is applied.
                colorValue = (MathHelper.Sin(blinkTime * 360.0f) + 1.0f) / 4.0f;

                if (playerHud.HealthPercentage <= WarningPercentage)
                {
                    // Example: at 30% health strength is (0.4 - 0.3) * 2 / 0.4 = 0.5 and alpha
                    // blinks between 0.25 and 0.5; at 20% or less strength is capped at 1 and
                    // alpha blinks between 0.5 and 1.
                    warningStrength = MathHelper.Min(1.0f, (WarningPercentage - playerHud.HealthPercentage) * 2.0f / WarningPercentage);
                    warningAlpha = MathHelper.Min(1.0f, (colorValue + 0.5f) * warningStrength);
                    blinkTime += Time.TickDelta;
                }

                lowHealthBorder.BorderAlpha = warningAlpha;
                playerHud.WarningAlpha = warningAlpha;

                if (Cursor != null)
                {
                    // The cursor is shown by default; with a gamepad as active device it shows
                    // only while the left stick is deflected and never while the item shop panel
                    // is open.
                    Cursor.Visible = true;
                    if (currentLevel != null && MultiplayerSystem.Instance.OwnCharacter != null)
                    {
                        if (Input.ActiveDevice == DeviceType.GamePad)
                        {
                            Cursor.Visible = Input.GamePad.GetStickPosition(GamePadStick.Left).Length > 0;
                            if (PlayerHud.ItemShopPanel.Visible)
                            {
                                Cursor.Visible = false;
                            }
                        }
                    }
                }

            }

            // The SurrenderConfirm input action ends the match for this player through Surrender.
            if (InputHelper.Check(GameInputAction.SurrenderConfirm))
            {
                Surrender();
            }

            // Server watchdog: with no connected clients the current state is remembered and
            // ServerIdle requested, unless the server is already idle or on its way to exit.
            if (MultiplayerSystem.IsServer)
            {
                // if game isn't already about to end and server doesn't have any connected clients, make sure the server doesn't last forever
                if (currentGameStateType != GameStateType.ServerIdle &&
                    currentGameStateType != GameStateType.ExitPending &&
                    currentGameStateType != GameStateType.Exit)
                {
                    if (MultiplayerSystem.Instance.GetClientCount() == 0)
                    {
                        Log.Info("Switching to server idle state");
                        lastGameState = currentGameStateType;
                        ChangeGameState(GameStateType.ServerIdle);
                    }
                    if (MultiplayerSystem.Instance.GetClientCount() == 0)
                    {
                        if (!serverNotSwitchingToIdleLogShown)
                        {
                            Log.Info("Server not switching to idle because there are pending players");
                        }

                        serverNotSwitchingToIdleLogShown = true;
                    }
                    else
                    {
                        serverNotSwitchingToIdleLogShown = false;
                    }
                }

                // if we're in an undefined state after start, move to shutdown / cleanup state and shuts the server down after doing so
                if (currentGameStateType == GameStateType.Undefinied)
                {
                    // An Undefinied state on a server is handled as idle after Start, so a client
                    // joining later resumes the match at Start.
                    Log.Info("Server is in invalid/undefined game state, switching to idle ");
                    lastGameState = GameStateType.Start;
                    ChangeGameState(GameStateType.ServerIdle);
                }
            }

            // The state ticks before pending changes are applied, so a change requested by
            // GameStateTick or earlier in this Tick becomes current in the same frame.
            GameStateTick();
            ExecuteGameStateChange();

            if (showInterstitialTimeout > 0.0f)
            {
                showInterstitialTimeout -= Delta.Engine.Time.TickDelta;
            }

            // The interstitial manager is updated only while alreadyShownAnInterstitial is set;
            // the constructor and ResetGameMode clear that flag.
            if (alreadyShownAnInterstitial)
            {
                this.interstitialManager.Update();
            }
        }

        /// <summary>
        /// Close runs first, so the level is unloaded while the multiplayer system still exists;
        /// the application then quits.
        /// </summary>
        private void ServerCloseGame()
        {
            Close();

            MultiplayerSystem.Instance.Dispose();
            Delta.Engine.Application.Quit();
        }

        public PlayerContributionData CreatePlayerContribution(BasePlayer player, bool matchEnd)
        {
            PlayerContributionData contribution = null;
            return contribution;
        }


        private PlayerGameEndData CreatePlayerSkillContribution(BasePlayer player)
        {
            PlayerGameEndData gameEndData = null;

            return gameEndData;
        }

        /// <summary>
        /// Returns a weighted value of player skill
        /// </summary>
        /// <param name="skillRelativeToTeam"></param>
        /// <param name="teamValue"></param>
        /// <param name="playerTime"></param>
        /// <param name="playerValue"></param>
        /// <param name="invert">allows calculation to handle values that should be minimized instead of maximized (e.g. detentions)</param>
        /// <returns></returns>
        public float CalculatePlayerSkill(float skillRelativeToTeam, float teamValue, float playerTime, float playerValue, bool invert)
        {
            // Normal mode scales the team value and divides the player's rate by it: 0.5 * 10 = 5,
            // then 20 / 2 / 5 = 2. Inverted mode divides the team value by the player's rate, so a
            // lower player value scores higher: 10 / 0.5 = 20, then 20 / (4 / 2) = 10. A
            // non-positive scaled team value (normal) or player value (inverted) gives 0.
            if (!invert)
            {
                teamValue *= skillRelativeToTeam;

                if (teamValue > 0)
                {
                    return playerValue / playerTime / teamValue;
                }
            }
            else
            {
                teamValue /= skillRelativeToTeam;

                if (playerValue > 0)
                {
                    return teamValue / (playerValue / playerTime);
                }
            }

            return 0.0f;
        }

        private void ProcessMatchEnd()
        {
        }

        /// <summary>
        /// Closes this scene, disposes the multiplayer system on clients, then loads, wires and
        /// opens a fresh ReloadScene; reached after a long disconnect and from a client's Exit
        /// state.
        /// </summary>
        private void ReturnToMenu()
        {
            Close();

            if (MultiplayerSystem.IsClient)
            {
                MultiplayerSystem.Instance.Dispose();
            }

            ReloadScene reload = new ReloadScene();
            reload.Load();
            reload.AssignReferences();
            reload.Open();
        }

        /// <summary>
        /// After the base scene it draws the cursor, the gamepad input handler while the keyboard
        /// popup is open, client connection and team-balance messages, and the F2 network
        /// statistics.
        /// </summary>
        public override void Draw()
        {
            base.Draw();

            if (Cursor != null)
            {
                Cursor.Draw();
            }

			if (Program.RootScene.GetUIInstance<KeyboardPopup>().IsOpen)
			{
				Program.RootScene.GamepadInputHandler.Draw();
			}

            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                if (CurrentGameStateType == GameStateType.Run || CurrentGameStateType == GameStateType.HeroSelection)
                {
                    if (!MultiplayerSystem.Instance.IsConnected())
                    {
                        // The message effect is created on the first disconnected frame and
                        // reused; its text counts down from 10, e.g. after 3.7 seconds
                        // disconnected it shows 6 seconds.
                        if (disconnectedMessageEffect == null)
                        {
                            disconnectedMessageEffect = new IngameMessageEffect();
                            disconnectedMessageEffect.LoadResources();
                            disconnectedMessageEffect.Load(StandardEffects.WaitingForPlayersEffect(""));
                            disconnectedMessageEffect.Activate();
                        }

                        string timeString = ValueHelper.SecondsToTimeLong((int) (10 - disconnectedTimer));

                        disconnectedMessageEffect.MessageText = "Connection interrupted (" + timeString + ")";
                        disconnectedMessageEffect.UpdateAndRender();
                    }
                    else
                    {
                        // Once connected again the timer restarts from zero and the effect is
                        // deactivated and dropped, so the next disconnect builds a new one.
                        disconnectedTimer = 0.0f;

                        if (disconnectedMessageEffect != null)
                        {
                            disconnectedMessageEffect.Deactivate();
                            disconnectedMessageEffect = null;
                        }
                    }
                }

                // Only the countdown text is drawn here; ShowUnbalanceTimerMessage creates the
                // effect and lowers the counter during Tick.
                if (IsUnbalanceTimerCounting && teamBalanceResetMessageEffect != null)
                {
                    teamBalanceResetMessageEffect.MessageText = Localization.Get("msg_unbalance_restart", ValueHelper.SecondsToTimeLong(CurrentUnbalanceCountdown));
                    teamBalanceResetMessageEffect.UpdateAndRender();
                }
            }

            Font standardFont = Font.GetDefaultFont(RenderLayer.Undefined);

            // While F2 is held in a networked game, message types are listed one per line: sent
            // counts at x 0.2 and received counts at x 0.6.
            if (!MultiplayerSystem.IsSingle && Input.Keyboard.GetState(KeyboardButton.F2) == InputState.Pressed)
            {
                standardFont.Write(new Point(0.2f, 0.35f), "Messages sent by type: ");

                // sort by number of sent messages
                var sentlist = new List<NetworkLoggingEntry>();
                var recvdlist = new List<NetworkLoggingEntry>();

                // The dictionary is locked while entries are copied out; a type appears in a
                // column only when its count in that direction is above zero.
                lock (MultiplayerSystem.Instance.NumberOfMessagesPerType)
                {
                    foreach (var key in MultiplayerSystem.Instance.NumberOfMessagesPerType.Keys)
                    {
                        NetworkLoggingEntry entry = MultiplayerSystem.Instance.NumberOfMessagesPerType[key];

                        if (entry.MessageCountSent > 0)
                        {
                            entry.Key = key;
                            sentlist.Add(entry);
                        }

                        if (entry.messageCountRecvd > 0)
                        {
                            entry.Key = key;
                            recvdlist.Add(entry);
                        }
                    }
                }

                // Sorting and then reversing shows each list in the opposite of the comparer's
                // order.
                sentlist.Sort(new LoggingEntryComparerBySent());

                sentlist.Reverse();

                for (int i = 0; i < sentlist.Count; i++)
                {
                    var item = sentlist[i];
                    standardFont.Write(new Point(0.2f, Screen.Area.Top + i * standardFont.LineHeight), item.Key + " total sent: " + item.MessageCountSent + " total sent " + item.totalSentBytes);
                }

                // sort by number of received messages
                recvdlist.Sort(new LoggingEntryComparerByRecvd());

                recvdlist.Reverse();

                for (int i = 0; i < recvdlist.Count; i++)
                {
                    var item = recvdlist[i];
                    standardFont.Write(new Point(0.6f, Screen.Area.Top + i * standardFont.LineHeight), item.Key + " total recd: " + item.messageCountRecvd + " total recv " + item.totalRecvdBytes);
                }



            }
        }

        /// <summary>
        /// Renders the level, keeps the Creator-mode camera on the observer target at zoom level 3
        /// every frame, then runs the multiplayer system.
        /// </summary>
        protected override void DrawControl()
        {
            base.DrawControl();

            currentLevel.Render();

            // allow moving in x and y axes
            if (MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Creator)
            {
                if (gameCamera != null && tvObserverCameraTarget != null)
                {
                    if (gameCamera.OffsetToTarget.X != 0 || gameCamera.OffsetToTarget.Y != 1)
                    {
                        gameCamera.OffsetToTarget = new Vector(0, -1, gameCamera.OffsetToTarget.Z);
                        gameCamera.SetPosition(tvObserverCameraTarget.Position);
                    }

                    gameCamera.ForceZoomLevel(3);
                    gameCamera.TargetObject = tvObserverCameraTarget;
                }
            }

            MultiplayerSystem.Instance.Run();
        }

        /// <summary>
        /// Resets the HUD movement stick, unloads the level and removes the home button hook that
        /// Open installed.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (PlayerHud != null)
            {
                PlayerHud.MoveMouseStick.ResetControls();
            }

            if (currentLevel != null)
            {
                currentLevel.Unload();
            }

            MonoDroidActivity.OnHomeButtonPressed = null;
        }

        /// <summary>
        /// The surrender flag changes the later flow: a client's Debriefing request becomes Result,
        /// the end panel hides the victory view, no win or lose track plays and ResetGameMode leads
        /// to Exit. Already in Result it exits at once, otherwise it moves to End.
        /// </summary>
        public void Surrender()
        {
            IsSurrenderConfirmed = true;

            if (playerHud != null)
            {
                playerHud.Surrender();
            }

            if (CurrentGameStateType == GameStateType.Result)
            {
                ChangeGameState(GameStateType.Exit);

                return;
            }

            ChangeGameState(GameStateType.End);
        }

        /// <summary>
        /// Forwards to the HUD, which exists only off the server.
        /// </summary>
        public void VerifySurrender()
        {
            playerHud.VerifySurrender();
        }

        /// <summary>
        /// Ticks the GameState of the current state and adds per-state work; nothing runs while the
        /// state is Undefinied.
        /// </summary>
        private void GameStateTick()
        {
            if (currentGameStateType != GameStateType.Undefinied)
            {
                gameStateMap[currentGameStateType].Tick();

                switch (currentGameStateType)
                {
                    case GameStateType.Paused:
                    {
                        break;
                    }
                    case GameStateType.HeroSelection:
                    {
                        break;
                    }
                    case GameStateType.Start:
                    {
                        // just check on game start
                        checkIfJoiningMatchInProgress = true;

                        if (gameEndPanel != null)
                        {
                            gameEndPanel.characterInGame = MultiplayerSystem.Instance.OwnCharacter.CharacterData;
                        }

                        break;
                    }
                    case GameStateType.Run:
                    {
                        if (MultiplayerSystem.IsClientOrSingle)
                        {
                            // Checked once the game clock is above zero: a player arriving after
                            // more than 60 seconds of game time is excluded from skill ranking and
                            // told so, e.g. joining at 45 seconds counts, at 75 seconds does not.
                            if (checkIfJoiningMatchInProgress)
                            {
                                if (GameTimeProcessor.GameTime > 0)
                                {
                                    checkIfJoiningMatchInProgress = false;

                                    MultiplayerSystem.Instance.OwnCharacter.doNotApplyMatchmakingSkillRankingJoinedGameTooLate =
                                        GameTimeProcessor.GameTime > 60;

                                    // show message to player
                                    if (MultiplayerSystem.Instance.OwnCharacter.doNotApplyMatchmakingSkillRankingJoinedGameTooLate)
                                    {
                                        PlayerHud.ActivateTalk("", "TimeOvertime", "Joining a match in progress. Will not count for skill ranking", Color.Yellow, false);
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case GameStateType.End:
                    {
                        break;
                    }
                    case GameStateType.Result:
                    {
                        if (MultiplayerSystem.IsClientOrSingle)
                        {
                            if (gameEndPanel != null)
                            {
                                // The end panel hides while the result panel shows and displays
                                // whole seconds left: with 15 seconds duration and 3.4 elapsed it
                                // shows 11.
                                gameEndPanel.Visible = !resultPanel.Visible;
                                gameEndPanel.EndgameElapsedSec = (int)(gameStateMap[currentGameStateType].Duration - gameStateMap[currentGameStateType].ElapsedDuration);
                            }
                        }
                        break;
                    }
                    case GameStateType.ResetGameMode:
                    {
                        break;
                    }
                    case GameStateType.ServerIdle:
                    {
                        // move back into game state when a client joins the server
                        if (MultiplayerSystem.Instance.GetClientCount() > 0)
                        {
                            ChangeGameState(lastGameState);
                        }
                        break;
                    }
                    case GameStateType.ExitPending:
                    {
                        // A client appearing during ExitPending restarts the mode through
                        // ResetGameMode instead of exiting.
                        if (MultiplayerSystem.Instance.GetClientCount() > 0)
                        {
                            ChangeGameState(GameStateType.ResetGameMode);
                        }
                        break;
                    }
                    case GameStateType.Exit:
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the follow-up of a finished state: HeroSelection → Start → Run, End → Debriefing
        /// → Result → ResetGameMode → HeroSelection, and on shutdown ServerIdle → ExitPending →
        /// Exit. Run and Paused have no case here and are left only through explicit requests.
        /// </summary>
        public void GameStateFinished(GameStateType gameStateId)
        {
            switch (gameStateId)
            {
                case GameStateType.End:
                {
                    // Example: with RoundsBeforeShutdown 3, the fourth finished match sends the
                    // shutdown notice and the following Result finishes into Exit instead of a
                    // reset.
                    matchesCount++;

                    if (MultiplayerSystem.IsServer)
                    {
                        if (matchesCount > currentLevel.GameMode.RoundsBeforeShutdown)
                        {
                            currentLevel.GameMode.SendGlobalNotification("server_shutting_down", "Server");
                        }
                    }

                    ChangeGameState(GameStateType.Debriefing);
                    
                    break;
                }
                case GameStateType.HeroSelection:
                {
                    ChangeGameState(GameStateType.Start);
                    break;
                }
                case GameStateType.Start:
                {
                    ChangeGameState(GameStateType.Run);
                    break;
                }
                case GameStateType.Result:
                {
                    // check if server needs to restart its process
                    if (MultiplayerSystem.IsServer)
                    {
                        if (matchesCount > currentLevel.GameMode.RoundsBeforeShutdown)
                        {
                            ChangeGameState(GameStateType.Exit);
                            break;
                        }
                    }

                    ChangeGameState(GameStateType.ResetGameMode);
                   
                    break;
                }
                case GameStateType.ResetGameMode:
                {
                    // A surrendered player leaves after the reset instead of choosing a hero
                    // again; otherwise the interstitial flags are cleared for the next match.
                    if(IsSurrenderConfirmed)
                    {
                        ChangeGameState(GameStateType.Exit);
                        return;
                    }

                    alreadyShownAnInterstitial = false;
                    AdMobInterstitialHelper.isInterstitialAdActive = false;

                    ChangeGameState(GameStateType.HeroSelection);
                    break;
                }
                case GameStateType.ExitPending:
                {
                    Log.Info("Exit state finished, shutting down server");
                    ChangeGameState(GameStateType.Exit);
                    break;
                }
                case GameStateType.ServerIdle:
                {
                    // The idle server moves on only if still no client is connected when
                    // ServerIdle finishes; a connected client is handled by GameStateTick, which
                    // returns to lastGameState.
                    if (MultiplayerSystem.IsServer)
                    {
                        // if server still doesn't have any clients, prepare server exit
                        if (MultiplayerSystem.Instance.GetClientCount() == 0)
                        {
                            ChangeGameState(GameStateType.ExitPending);
                        }
                    }
                    break;
                }
                case GameStateType.Undefinied:
                {
                    Log.Warning("You tried to change the game state to 'Undefine'.");
                    break;
                }
                case GameStateType.Debriefing:
                {
                    // Clients clear and hide the debriefing chat before moving to Result.
                    if (MultiplayerSystem.IsServer)
                    {
                        ProcessMatchEnd();
                    }
                    else
                    {
                        debriefingChatPanel.Reset();
                        debriefingChatPanel.Visible = false;
                    }

                    ChangeGameState(GameStateType.Result);
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Indexes the state table directly, so Undefinied or any type without an entry throws
        /// KeyNotFoundException.
        /// </summary>
        public GameState GetGameState(GameStateType gameStateType)
        {
            return gameStateMap[gameStateType];
        }

        /// <summary>
        /// Records the request for ExecuteGameStateChange; a later call in the same frame
        /// overwrites it. Servers skip hero selection by mapping it to Start, and a surrendered
        /// client skips debriefing by mapping it to Result.
        /// </summary>
        public void ChangeGameState(GameStateType nextGameStateId)
        {
            if (MultiplayerSystem.IsServer)
            {
                // change wait state to start
                if (nextGameStateId == GameStateType.HeroSelection)
                {
                    nextGameStateId = GameStateType.Start;
                }
            }
            else
            {
                if (nextGameStateId == GameStateType.Debriefing && IsSurrenderConfirmed)
                {
                    nextGameStateId = GameStateType.Result;
                }
            }

            nextGameState = nextGameStateId;
        }

        private void ExecuteGameStateChange()
        {
            // Does nothing without a request or when the requested state is already current;
            // otherwise it runs the new state's entry work, resets the state being left and makes
            // the new state current.
            if (nextGameState == GameStateType.Undefinied)
            {
                return;
            }

            if (currentGameStateType == nextGameState && currentGameStateType != GameStateType.Undefinied)
            {
                return;
            }

            if (MultiplayerSystem.IsServer)
            {
                Log.Info("Change GameScene State: " + currentGameStateType + " -> " + nextGameState);
            }

            if (!MultiplayerSystem.IsServer)
            {
                // All client panels are hidden first and each case shows only what its state
                // needs, so nothing from the old state stays visible.
                playerHud.Visible = false;
                HeroChoiceMenu.Visible = false;
                lowHealthBorder.Visible = false;

                if (gameEndPanel != null)
                {
                    gameEndPanel.Visible = false;
                }

                resultPanel.Visible = false;

                debriefingChatPanel.Visible = false;
            }

            switch (nextGameState)
            {
                case GameStateType.HeroSelection:
                {
                    // Hero selection: the wait flag is cleared, controls are locked, the camera
                    // orbits at zoom level 0 and the hero page is shown.
                    WaitingForChangeSuccess = false;

                    DisablePlayerControlsSafely();
                    SetCloseOrbitPerspective(0);

                    if (!MultiplayerSystem.IsServer)
                    {
                        HeroChoiceMenu.Visible = true;
                        ingameHeroChoiceMenu.Visible = true;
                    }

                    break;
                }
                case GameStateType.Start:
                {
                    // Controls return for all players; the server clears each player's per-match
                    // update-sent flag so that update can go out again in the new match.
                    EnablePlayerControlsSafely();

                    if (MultiplayerSystem.IsServer)
                    {
                        // Resend list of all players to new players
                        foreach (BasePlayer player in Program.RootScene.Players)
                        {
                            if (player != null)
                            {
                                player.SendOutUpdatePlayerEventThisMatch = false;
                            }
                        }
                    }
                    break;
                }
                case GameStateType.Run:
                {
                    if (!MultiplayerSystem.IsServer)
                    {
                        // In Creator mode the HUD and warning border stay hidden and the camera is
                        // not pointed back at the own hero.
                        if (MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.Creator)
                        {
                            playerHud.Visible = true;
                            lowHealthBorder.Visible = true;

                            ResetCameraView(false);
                        }
                    }
                    break;
                }
                case GameStateType.End:
                {
                    // End locks controls and a client's camera orbits at zoom level 3.
                    DisablePlayerControlsSafely();

                    if (!MultiplayerSystem.IsServer)
                    {
                        SetCloseOrbitPerspective(3);
                    }
                    break;
                }
                case GameStateType.Result:
                {
                    if (!MultiplayerSystem.IsServer)
                    {
                        // Victory compares the level's winning team with the own team; a win
                        // counts 1 toward win achievements, and a positive own kill count, when
                        // the level tracks stats for this character, feeds the kill achievements.
                        bool victory = currentLevel.WinTeam == MultiplayerSystem.Instance.OwnCharacter.Team;

                        // check achievement: number of wins
                        if (victory)
                        {
                            AchievementManager.CheckNumberOfWinsAchievements(1);
                        }

                        if (MultiplayerSystem.Instance.OwnCharacter.ParentLevel != null)
                        {
                            if (MultiplayerSystem.Instance.OwnCharacter.ParentLevel.PlayerStatProcessors != null
                                && MultiplayerSystem.Instance.OwnCharacter.ParentLevel.PlayerStatProcessors.ContainsKey(
                                    MultiplayerSystem.Instance.OwnCharacter))
                            {
                                var number = MultiplayerSystem.Instance.OwnCharacter.ParentLevel.PlayerStatProcessors[
                                    MultiplayerSystem.Instance.OwnCharacter].Kills;

                                if (number > 0)
                                {
                                    AchievementManager.CheckNumberOfKillsAchievements(number);
                                }
                            }
                        }


                        if (gameEndPanel != null)
                        {
                            // The end panel is reset and shown, with the victory view suppressed
                            // after a surrender.
                            gameEndPanel.ShowVictoryPanel = !IsSurrenderConfirmed;
                            gameEndPanel.Reset();
                            gameEndPanel.Visible = true;
                        }

                        if(!IsSurrenderConfirmed)
                        {
                            Sound.Play(victory ? currentLevel.GameMode.WinMusicName : currentLevel.GameMode.LoseMusicName);
                        }

                        // Starts the 5.5-second interstitial countdown that Tick lowers.
                        this.showInterstitialTimeout = 5.5f;
                    }
                    break;
                }
                case GameStateType.ResetGameMode:
                {
                    // Every player gets idle time 0 and is marked not ready; clients deactivate
                    // and clear all effects, non-clients reset the game mode, and every process
                    // resets the game clock.
                    foreach (BasePlayer player in Program.RootScene.Players)
                    {
                        if (player != null)
                        {
                            player.ServerIdleTime = 0;
                            player.PlayerReady = false;
                        }
                    }

                    if (!MultiplayerSystem.IsServer)
                    {
                        foreach (Effect effect in EffectManager.Instance.ActiveEffects)
                        {
                            effect.Deactivate();
                        }

                        EffectManager.Instance.ActiveEffects.Clear();
                    }

                    if (!MultiplayerSystem.IsClient)
                    {
                        currentLevel.GameMode.ResetGame();
                    }

                    GameTimeProcessor.ResetTime();
                    break;
                }
                case GameStateType.ExitPending:
                {
                    Log.Info("Exit state starting, deactivating instance");
                    break;
                }
                case GameStateType.Exit:
                {
                    // Stops any pending ping, turns off client buffering and removes every
                    // BaseUnit from the level.
                    NetworkHelper.PingPending = false;

                    // reset client buffering
                    MultiplayerSystem.Instance.UseClientBuffering = false;

                    // remove all damage pads etc
                    currentLevel.ForEachEntity(child =>
                    {
                        BaseUnit unit = child as BaseUnit;
                        if (unit != null)
                        {
                            currentLevel.Remove(unit);
                        }

                        return true;
                    });

                    // ProcessAddRemoveEntities runs right after the sweep, before the server quits
                    // or the client returns to the menu.
                    currentLevel.ProcessAddRemoveEntities();

                    // if the server doesn't have any clients, kill it
                    if (MultiplayerSystem.IsServer)
                    {
                        Log.Info("Server does not have any clients after waiting for 60 seconds, closing now");
                        ServerCloseGame();
                    }
                    else
                    {
                        // restore camera in case it was moved by level selection screen before quitting the game
                        ResetCameraView(false);

                        ReturnToMenu();
                    }
                    break;
                }
                case GameStateType.Debriefing:
                {
                    // Debriefing shows the chat panel with the winning team on clients.
                    if (MultiplayerSystem.IsClient)
                    {
                        debriefingChatPanel.Visible = true;

                        debriefingChatPanel.SetWinnerTeam(currentLevel.WinTeam);
                    }

                    break;
                }
                default:
                {
                    break;
                }
            }

            if (currentGameStateType != GameStateType.Undefinied)
            {
                // The state being left is reset before the switch, so entering it again later
                // starts from its reset values.
                gameStateMap[currentGameStateType].Reset();
            }

            currentGameStateType = nextGameState;
            // The pending value is cleared here, so the Creator check below reads the state just
            // entered from currentGameStateType.
            nextGameState = GameStateType.Undefinied;

            // Creator mode (the observer camera) is meant to jump past hero choice. The condition
            // reads the state just entered and leaves Run alone, so the observer watches the match.
            if (currentGameStateType < GameStateType.Result && currentGameStateType != GameStateType.Run && MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Creator)
            {
                // The follow-up is only recorded and applied by a later ExecuteGameStateChange:
                // HeroSelection leads to Run, the other matching states to Result.
                ChangeGameState((currentGameStateType == GameStateType.HeroSelection ? GameStateType.Run : GameStateType.Result));

                // close hero choice panel
                HeroChoiceMenu.Visible = false;
                ingameHeroChoiceMenu.Visible = false;

                playerHud.Visible = false;
                lowHealthBorder.Visible = false;

                // Puts the camera on the fixed observer target instead of the own hero.
                ResetCameraView(true);
            }
        }

        public void ShowMessageInCurrentLevel(IngameMessageEffectParameters parameters)
        {
            // Only the message text of the parameters is used; it appears as a green talk line on
            // the HUD.
            playerHud.ActivateTalk("", "", parameters.MessageText, Color.Green);
        }

        public void ShowUnbalanceTimerMessage()
        {
            // The effect is created on the first call and reused. Example: with
            // CurrentUnbalanceCountdown 3 the count drops on three ticks where EverySecond is
            // true; the next call at 0 deactivates the effect and clears the flag, so Tick stops
            // calling this.
            if (teamBalanceResetMessageEffect == null)
            {
                teamBalanceResetMessageEffect = new IngameMessageEffect();
                teamBalanceResetMessageEffect.LoadResources();
                teamBalanceResetMessageEffect.Load(StandardEffects.WaitingForPlayersEffect(""));
                teamBalanceResetMessageEffect.Activate();
            }

            // reduce each second
            if (CurrentUnbalanceCountdown > 0)
            {
                if (Time.EverySecond)
                {
                    CurrentUnbalanceCountdown--;
                }
            }
            else
            {
                teamBalanceResetMessageEffect.Deactivate();
                teamBalanceResetMessageEffect = null;
                CurrentUnbalanceCountdown = 0;
                IsUnbalanceTimerCounting = false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only the own character and its alternative player get control back; used when a client's
        /// camera returns to the own hero.
        /// </summary>
        private void EnableOwnHeroControlsSafely()
        {
            if (MultiplayerSystem.Instance.OwnCharacter != null)
            {
                MultiplayerSystem.Instance.OwnCharacter.DisableControls = false;

                if (MultiplayerSystem.Instance.OwnCharacter.AlternativePlayer != null)
                {
                    MultiplayerSystem.Instance.OwnCharacter.AlternativePlayer.DisableControls = false;
                }
            }
        }

        /// <summary>
        /// Walks the root scene's player list, not the level's; currentLevel serves only as a
        /// guard.
        /// </summary>
        private void EnablePlayerControlsSafely()
        {
            if (currentLevel == null)
            {
                return;
            }

            foreach (BasePlayer player in Program.RootScene.Players)
            {
                player.DisableControls = false;

                if (player.AlternativePlayer != null)
                {
                    player.AlternativePlayer.DisableControls = false;
                }
            }
        }

        /// <summary>
        /// Besides locking controls, each player's remote controller data is zeroed and skill input
        /// reset, so no input from before the lock stays in effect; off the server the HUD movement
        /// stick is reset too.
        /// </summary>
        private void DisablePlayerControlsSafely()
        {
            if (currentLevel != null)
            {
                foreach (BasePlayer player in Program.RootScene.Players)
                {
                    player.RemoteControllerData = ControllerData.Zero;
                    player.SkillSystem.ResetInput();
                    player.DisableControls = true;

                    if (player.AlternativePlayer != null)
                    {
                        player.AlternativePlayer.RemoteControllerData = ControllerData.Zero;
                        player.AlternativePlayer.SkillSystem.ResetInput();
                        player.AlternativePlayer.DisableControls = true;
                    }
                }
            }

            if (PlayerHud != null && MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
            {
                PlayerHud.MoveMouseStick.ResetControls();
            }
        }

        /// <summary>
        /// Turns off free movement, sets the zoom and starts orbiting with the value 16.0; used
        /// with zoom 0 for hero selection and 3 at the end.
        /// </summary>
        private void SetCloseOrbitPerspective(int zoomLevel)
        {
            if (gameCamera == null)
            {
                return;
            }

            gameCamera.FreeMove = false;
            gameCamera.ZoomLevel = zoomLevel;
            gameCamera.StartOrbiting(16.0f);
        }

        /// <summary>
        /// Stops any orbit, then either sets up the fixed observer target or returns to zoom level
        /// 1 on the own character, giving its controls back.
        /// </summary>
        private void ResetCameraView(bool observerMode)
        {
            if (gameCamera == null)
            {
                return;
            }

            gameCamera.StopOrbiting(true);

            if (observerMode)
            {
                gameCamera.FreeMove = false;
                gameCamera.ZoomLevel = 3;
                gameCamera.ForceZoomLevel(3);

                tvObserverCameraTarget = new LevelTarget();
                // The observer target sits at (0, -3.3, 1) and faces along negative Y.
                tvObserverCameraTarget.Position = new Vector(0.0f, -3.3f, 1.0f);
                tvObserverCameraTarget.Direction = -Vector.UnitY;

                gameCamera.TargetObject = tvObserverCameraTarget;
                gameCamera.SetPosition(tvObserverCameraTarget.Position);
            }
            else
            {
                gameCamera.ZoomLevel = 1;

                EnableOwnHeroControlsSafely();

                if (MultiplayerSystem.Instance.OwnCharacter != null)
                {
                    gameCamera.TargetObject = MultiplayerSystem.Instance.OwnCharacter;
                }
            }
        }

        public void OnBackButtonPressed()
        {
        }

        private void OnHomeButtonPressed()
        {
            // Stops and disposes every sound when the home button is pressed.
            Sound.StopAll();
            Sound.DisposeAll();
        }

        public void OnConfirmHeroSelection(BaseControl sender)
        {
            // Only a selection accepted by the hero choice menu starts the wait; the confirm
            // button is then disabled so the choice cannot be sent again while Tick waits.
            if (ingameHeroChoiceMenu.SelectNewCharacter())
            {
                WaitingForChangeSuccess = true;

                if (HeroChoiceMenu.ConfirmButton != null)
                {
                    HeroChoiceMenu.ConfirmButton.Enable = false;
                }
            }
        }

		protected override bool OnHandleInputCommand(BaseControl childControl, InputCommand command, BaseControl compareControl = null)
		{
			// Gamepad commands go to the first open overlay: keyboard popup, hero page, gold shop;
			// otherwise on a micro gamepad B or Start toggles the HUD menu. The base scene handles
			// the command in every case.
			if (Program.RootScene.GetUIInstance<KeyboardPopup>().IsOpen)
			{
				Program.RootScene.GamepadInputHandler.HandleGamepadInput(childControl, command);
			}
            else if (HeroChoiceMenu.Visible)
            {
                HeroChoiceMenu.HandleGamePadInput(command);
            }
			else if (PlayerHud != null && PlayerHud.GoldShopPanel != null && PlayerHud.GoldShopPanel.Visible)
			{
				PlayerHud.GoldShopPanel.HandleGamePadInput(command);
			}
			else if (command.Device == InputDevice.GamePad && Delta.InputSystem.Input.GamePad.IsMicroGamePad)
			{
                //we counter measure the bug that ingame icons appear on right side, also in the engine directly
                if (command.button == GamePadButton.B || command.button == GamePadButton.Start)
				{
                    if (PlayerHud != null)
					   PlayerHud.ToggleMenu();
				}
			}

			return base.OnHandleInputCommand(childControl, command, compareControl);
		}

        private void ChangeActivatedMicroGamepadButton()
        {
            // Deactivates whichever listed bottom-row button is active and remembers its index;
            // with several active, the highest index wins, and with none, 0 is assumed.
            IButton[] GamePad = Delta.InputSystem.Input.Generic.Buttons;
            int[] availableButtons = { 0, 1, 2, 4, 3, 39 };
            int currentIndex = 0;
            for (int i = 0; i < GamePad.Length; i++)
            {
                var ctr = GamePad[i] as BaseControl;
                if(ctr != null)
                {
                    if(ctr.Active)
                    {
                        for (int j = 0; j < availableButtons.Length; j++)
                        {
                            if (availableButtons[j] == i)
                            {
                                ctr.Active = false;
                                currentIndex = i;
                            }
                        }
                    }
                }
            }

            // We want to activate the next button with the right trigger
            int nextIndex;
            SkillSystem currentSkillSystem = MultiplayerSystem.Instance.OwnCharacter.SkillSystem;
            // Next button in the order 0, 1, 2, 4, 3, 39, skipping skills that are not ready: from
            // 2 with the fourth skill not ready but Titan ready the next is 3, from 3 it is 39,
            // and 39 wraps to 0.
            if (currentIndex == 0 && currentSkillSystem.IsSkillReady(SkillSlotType.Second))
                nextIndex = 1;
            else if (currentIndex <= 1 && currentSkillSystem.IsSkillReady(SkillSlotType.Third))
                nextIndex = 2;
            else if (currentIndex <= 2 && currentSkillSystem.IsSkillReady(SkillSlotType.Fourth))
                nextIndex = 4;
            else if (currentIndex <= 4 && currentIndex != 3 && currentSkillSystem.IsSkillReady(SkillSlotType.Titan))
                nextIndex = 3;
            else if (currentIndex != 39)
                nextIndex = 39;
            else
                nextIndex = 0;

            // Indexes the generic button array directly, so it needs at least 40 entries.
            GamePad[nextIndex].Active = true;

        }

        #endregion

        public override void InitializeCustomElements()
        {
            // Adds each client panel that exists, hidden; the hero choice content is placed inside
            // the full-screen hero page and given that page as OuterPage. On a server none exist
            // and nothing is added.
            base.InitializeCustomElements();

            if (playerHud != null)
            {
                playerHud.InitializeCustomElements();
                playerHud.Visible = false;

                Add(playerHud);
            }

            if (HeroChoiceMenu != null)
            {
                HeroChoiceMenu.Load();
                HeroChoiceMenu.InitializeCustomElements();
                HeroChoiceMenu.Visible = false;
                Add(HeroChoiceMenu);

                if (ingameHeroChoiceMenu != null)
                {
                    ingameHeroChoiceMenu.Load();
                    ingameHeroChoiceMenu.InitializeCustomElements();
                    HeroChoiceMenu.SetPanelContent(ingameHeroChoiceMenu);
                    ingameHeroChoiceMenu.OuterPage = HeroChoiceMenu;
                }
            }

            if (lowHealthBorder != null)
            {
                // The border starts as fully transparent red; Tick then drives BorderAlpha from
                // health.
                lowHealthBorder.Identifier = "LowHealthBorder";
                lowHealthBorder.HorizontalAlignment = HorizontalAlignmentType.Stretch;
                lowHealthBorder.VerticalAlignment = VerticalAlignmentType.Stretch;
                lowHealthBorder.BorderBlendColor = new Color(1.0f, 0.0f, 0.0f, 0.0f);
                lowHealthBorder.BorderAlpha = 0.0f;
                lowHealthBorder.Visible = false;
                Add(lowHealthBorder);
            }

            if (resultPanel != null)
            {
                resultPanel.Load();
                resultPanel.Identifier = "GameSceneResultPanel";
                resultPanel.InitializeCustomElements();
                resultPanel.Visible = false;
                Add(resultPanel);
            }

            if (gameEndPanel != null)
            {
                gameEndPanel.Load();
                gameEndPanel.Identifier = "EndGamePanel";
                gameEndPanel.InitializeCustomElements();
                gameEndPanel.Visible = false;
                Add(gameEndPanel);
            }

            if(debriefingChatPanel != null)
            {
                debriefingChatPanel.Load();
                debriefingChatPanel.Identifier = "DebriefingChatPanel";
                debriefingChatPanel.InitializeCustomElements();
                debriefingChatPanel.Visible = false;
                Add(debriefingChatPanel);
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Makes the root scene's shared keyboard popup a child of this scene.
            Add(Program.RootScene.GetUIInstance<KeyboardPopup>());
        }

        public void ShowStandardChatMessage(BasePlayer player, int index, string message, bool isPrivate)
        {
            // Private messages reach only the sender's team; the sender's minimap icon blinks with
            // the emoticon material, and only index 11 passes the message text to the HUD.
            if (!isPrivate || player.Team == MultiplayerSystem.Instance.OwnCharacter.Team)
            {
                player.ActivateMinimapBlinking(EmoticonsPanel.GetIndexMaterialName(index));
                if (index == 11)
                {
                    PlayerHud.ActivateTalk(index, player, message, isPrivate);
                }
                else
                {
                    PlayerHud.ActivateTalk(index, player, isPrivate);
                }
            }
        }

        public void ShowDebriefingChatMessage(BasePlayer player, int index, string message)
        {
            // Debriefing chat and boosts go to the debriefing panel, which exists only off the
            // server.
            debriefingChatPanel.AddMessageFromPlayer(player, index, message);
        }

        public void ShowDebriefingBoost(BasePlayer player, int boostCount)
        {
            debriefingChatPanel.AddBoostFromPlayer(player, boostCount);
        }
    }
}
