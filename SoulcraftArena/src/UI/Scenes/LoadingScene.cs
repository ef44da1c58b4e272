/*
 * Runs between the menus and a match: it builds the level from a game mode, preloads the assets it
 * needs, and then opens the GameScene. The caller runs Load, AssignReferences and Open. Tick pumps
 * multiplayer every frame, waits a few frames, and then runs Initialize once. On a host,
 * Initialize builds a preloader straight away. A client first asks the host for the level entities
 * and waits: ContinuePreloading announces how many events to expect, and AddLoadingEvent counts
 * them as they arrive. Once preloading is done, one tick starts the level and opens the GameScene.
 */
using Delta.Engine;
using Delta.Rendering.Models;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Scenes;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Controller;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Buttons;
using System;
using System.Collections.Generic;
using Application = Delta.Engine.Application;

namespace SoulcraftArena.UI.Scenes
{
    [HideFromEditor]
    public class LoadingScene : BaseScene
    {
        /// <summary>
        /// Number of ticks the scene waits after Open before initializing. Multiplayer is still
        /// pumped during these ticks.
        /// </summary>
        private const int FramesToSkip = 5;

        #region Loading Variables
        public bool BackWasPressed;

        /// <summary>
        /// Client handshake counters: how many host events have arrived and how many the host said
        /// to expect. A client starts preloading when the two are equal.
        /// </summary>
        public int NetworkPreloadEventsGathered;
        public int NetworkPreloadEventCount;

        private LowLevelPreloader lowLevelPreloader;

        private ProgressBar loadingBar;
        private Panel loadingBarPanel;

        /// <summary>
        /// clientStartPreloading gates the client's preload step. clientInitialized makes
        /// Initialize run once per Open.
        /// </summary>
        private bool clientStartPreloading;
        private bool clientInitialized;
        #endregion

        /// <summary>
        /// Every assignment is copied into Program.RootScene.Level, so setting null in the
        /// constructor also clears the root scene's level.
        /// </summary>
        private SoulcraftLevel level
        {
            get { return loadedlevel; }
            set
            {
                loadedlevel = value;
                Program.RootScene.Level = loadedlevel;
            }
        }
        private SoulcraftLevel loadedlevel;

        private IList<BasePlayer> players;

        private int skippedFrames = 0;

        private BaseGameMode gameMode;


        public LoadingScene(BaseGameMode setGameMode, IList<BasePlayer> players)
            : base(true)
        {
            gameMode = setGameMode;
            Background = null;
            level = null;
            this.players = players;

            this.skippedFrames = 0;
            this.BackWasPressed = false;

            // ReloadScene loads the same content name, so both scenes use one layout.
            this.contentName = "LoadingScene";
        }

        #region Loading Logic
        private void Initialize()
        {
            // Unless everything was preloaded at startup, the preloader is cleared before each
            // level load.
            if (!Setup.PreloadAllAtStart)
            {
                LowLevelPreloader.Clear();
            }
            clientStartPreloading = false;
            clientInitialized = true;

            NetworkPreloadEventsGathered = 0;
            
            // The game mode is loaded before the level is built from it.
            gameMode.Load();
            level = new SoulcraftLevel(gameMode);

            // A client asks the host for the level entities and returns without a preloader. Tick
            // builds the preloader once clientStartPreloading is set.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new GetLevelEntities());
                return;
            }

            if (!Setup.PreloadAllAtStart)
            {
                var preloaderData = new LowLevelPreloadData();
                GatherPreloadData(preloaderData);
                lowLevelPreloader = new LowLevelPreloader(preloaderData);
            }
        }

        /// <summary>
        /// Collects every asset name the next game needs into one preload list. This covers entity
        /// and player data, every ground mesh of every level part, the level's ambient sound, the
        /// menuback sound, the game scene's menu and pause sounds, and finally the game mode's and
        /// the equipment manager's data. On a client it runs only after all host entity events have
        /// been counted.
        /// </summary>
        private void GatherPreloadData(LowLevelPreloadData preloadData)
        {
            //all entites
            level.ForEachEntity((BaseEntity entity) => 
            {
                entity.GetPreloadData(preloadData);
                return true;
            }, true);
            foreach (var item in players)
            {
                item.GetPreloadData(preloadData);
            }

            //ground
            foreach (var topLevelItem in level.levelParts)
            {
                foreach (var item in topLevelItem.groundLevel.levelMeshes)
                {
                    preloadData.AddMesh(item.Name);
                }
            }

            //level
            preloadData.AddSound(level.AmbientSoundName);
            preloadData.AddSound("menuback");

            //game scene
            if (GameScene.MenuOpenSoundName != "")
            {
                preloadData.AddSound(GameScene.MenuOpenSoundName);
            }
            if (GameScene.MenuCloseSoundName != "")
            {
                preloadData.AddSound(GameScene.MenuCloseSoundName);
            }
            if (GameScene.PauseToggleSoundName != "")
            {
                preloadData.AddSound(GameScene.PauseToggleSoundName);
            }

            //game mode
            level.GameMode.GetPreloadData(preloadData);


            //equipment
            Program.RootScene.EquipmentManager.GetPreloadData(preloadData);
        }
        #endregion

        public override void Open()
        {
            // These resets make a reopened scene skip its frames and initialize again.
            clientInitialized = false;
            BackWasPressed = false;
            base.Open();
            Program.OverrideScene = this;
            skippedFrames = 0;
        }

        protected override void Tick()
        {
            base.Tick();

            // Multiplayer is processed, ticked and sent on every tick. This includes the skipped
            // frames and the time a client spends waiting for the host.
            MultiplayerSystem.Instance.Process();
            MultiplayerSystem.Instance.Tick();
            MultiplayerSystem.Instance.Send();

            if (skippedFrames < FramesToSkip)
            {
                skippedFrames++;
                return;
            }

            if (!clientInitialized)
            {
                Initialize();
            }

            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                // While waiting, a client sends an input event built from ControllerData.Zero once
                // a second.
                if (Time.EverySecond)
                {
                    var ev = new UpdateInputEvent(ControllerData.Zero);
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(ev);
                }

                if (!clientStartPreloading)
                {
                    return;
                }
                
                // A client gathers its preload list lazily, once, on the first tick after the
                // host's events are complete.
                if(!Setup.PreloadAllAtStart)
                {
                    if (lowLevelPreloader == null)
                    {
                        var preloaderData = new LowLevelPreloadData();
                        GatherPreloadData(preloaderData);
                        lowLevelPreloader = new LowLevelPreloader(preloaderData);
                    }
                }
            }

            // Runs one preload step per tick, and the bar shows TotalIndex divided by TotalCount:
            // 30 of 120 items gives 0.25. With PreloadAllAtStart, or with no preloader, the scene
            // moves straight on to starting the level.
            if (!Setup.PreloadAllAtStart && lowLevelPreloader != null && !lowLevelPreloader.PreloadFinished)
            {
                lowLevelPreloader.PreloadNext();
                if (loadingBar != null)
                {
                    this.loadingBar.Progress = (float)lowLevelPreloader.TotalIndex / (float)lowLevelPreloader.TotalCount;
                }
                return;
            }

            // Start sequence: closing clears the override scene, and pending entity additions and
            // removals are applied. The level is then started and ticked once while paused, and
            // unpaused. Finally the GameScene is built, wired and opened, and StartLevel is called
            // again.
            this.Close();
            level.ProcessAddRemoveEntities();
            level.IsPaused = true;
            level.StartLevel();
            level.Tick();
            level.IsPaused = false;

            GameScene scene = new GameScene(level, players);
            scene.InitializeCustomElements();
            scene.AssignReferences();
            scene.Open();
            level.StartLevel();
        }

        public override void Close()
        {
            base.Close();
            Program.OverrideScene = null;

            BackWasPressed = false;
        }

        protected override void DrawControl()
        {
            base.DrawControl();

            // Multiplayer Run is called on every draw of this scene, in addition to the per-tick
            // calls.
            MultiplayerSystem.Instance.Run();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            
            this.loadingBar = GetChild<ProgressBar>("LoadingBar");
            if (this.loadingBar != null)
            {
                this.loadingBar.Visible = true;
            }
            this.loadingBarPanel = GetChild<Panel>("PanelLoadingBar");
            if (this.loadingBarPanel != null)
            {
                this.loadingBarPanel.Visible = true;
            }

            var continueLabel = GetChild<Label>("ContinueLabel");
            continueLabel.Visible = false;
            var hintLabel = GetChild<Label>("HintLabel");
            if(hintLabel != null)
            {
                hintLabel.FontSize = 26;
                // Picks a localized hint key. The number is formatted with two digits, so 7
                // becomes loading_message_07.
                int randomHint = RandomHelper.RandomInt(1, 14);
                hintLabel.Text = Localization.Get("loading_message_" + randomHint.ToString("00"));
                hintLabel.Visible = true;
            }

            var panel = GetChild<Panel>("ButtonPannel");
            if (panel != null)
            {
                panel.Visible = false;
            }

            // Outside the editor, the bar starts from zero for this load.
            if(!IsInEditor)
            {
                this.loadingBar.Progress = 0;
            }

            // The background becomes solid black once the controls are set up.
            this.Background = new Delta.UserInterface.Materials.Material(Color.Black);
        }

        #region Network Events
        /// <summary>
        /// Counts one host loading event. When the count reaches the number announced through
        /// ContinuePreloading, the client may start preloading.
        /// </summary>
        public void AddLoadingEvent()
        {
            NetworkPreloadEventsGathered++;
            if(NetworkPreloadEventsGathered == NetworkPreloadEventCount)
            {
                clientStartPreloading = true;
            }
        }

        /// <summary>
        /// Stores the announced event count, marks the own character ReadyToLoad and sends that
        /// state. The equality check here covers events that all arrived before the count: with 3
        /// already gathered, ContinuePreloading(3) starts preloading at once; otherwise
        /// AddLoadingEvent starts it on the third event.
        /// </summary>
        public void ContinuePreloading(int eventCount)
        {
            NetworkPreloadEventCount = eventCount;
            var ownCharacter = MultiplayerSystem.Instance.OwnCharacter;
            ownCharacter.JoinState = PlayerJoinState.ReadyToLoad;
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new UpdatePlayerNetworkStateEvent(ownCharacter));
            if (NetworkPreloadEventsGathered == NetworkPreloadEventCount)
            {
                clientStartPreloading = true;
            }
        }
        #endregion
    }
}
