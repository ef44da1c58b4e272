/*
 * Shows the loading screen layout while the root scene's assets are preloaded on the way back from
 * a game, then returns to the root scene. Open resets the frame counter and sets the gold member
 * text. Tick waits five frames and builds a preloader from Program.RootScene once. It then runs
 * one preload step per tick, with the bar following the progress. When preloading is done it calls
 * RootScene.ReturnFromGame and closes, which clears the override scene and plays the main music
 * track.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Scenes;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Controls;
using System;
using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;
using Application = Delta.Engine.Application;

namespace SoulcraftArena.UI.Scenes
{
    [HideFromEditor]
    public class ReloadScene : BaseScene
    {
        /// <summary>
        /// Number of ticks to wait after Open before Initialize runs.
        /// </summary>
        private const int FramesToSkip = 5;

        private ProgressBar loadingBar;

        private int skippedFrames;

        private Label goldMemberLabel;

        private LowLevelPreloader lowLevelPreloader;

        private bool initialized;

        public ReloadScene()
            : base(true)
        {
            contentName = "LoadingScene";
            Background = null;
        }

        /// <summary>
        /// Runs on the first tick after the skipped frames. With PreloadAllAtStart it builds no
        /// preloader, and the scene returns at once. Without a root scene, the preloader gets a
        /// list with nothing added.
        /// </summary>
        private void Initialize()
        {
            initialized = true;
            if (!Setup.PreloadAllAtStart)
            {
                LowLevelPreloader.Clear();
                var preloaderData = new LowLevelPreloadData();
                if (Program.RootScene != null)
                {
                    Program.RootScene.GetPreloadData(preloaderData);
                }
                lowLevelPreloader = new LowLevelPreloader(preloaderData);
            }
        }

        public override void Open()
        {
            initialized = false;
            // goldMemberLabel is found in AssignReferences, so this text is set only when that ran
            // before Open. Ad-free versions get no text, and others get the loading-ads message.
            if (goldMemberLabel != null)
            {
                if (SoulcraftVersionInfo.SoulcraftVersion.IsAdFree)
                {
                    goldMemberLabel.Text = "";
                }
                else
                {
                    goldMemberLabel.Text = Localization.Get("popuptext_loading_ads");
                }
            }
            base.Open();
            Program.OverrideScene = this;
            skippedFrames = 0;
        }

        protected override void Tick()
        {
            base.Tick();

            if (skippedFrames < FramesToSkip)
            {
                skippedFrames++;
                return;
            }
            if (!initialized)
            {
                Initialize();
            }
            // Runs one preload step per tick, and the bar shows TotalIndex divided by TotalCount:
            // 45 of 90 gives 0.5.
            if (lowLevelPreloader != null && !lowLevelPreloader.PreloadFinished)
            {
                lowLevelPreloader.PreloadNext();
                if (loadingBar != null)
                {
                    loadingBar.Progress = (float)lowLevelPreloader.TotalIndex / (float)lowLevelPreloader.TotalCount;
                }
                return;
            }
            // The root scene is restored before this scene closes and stops being the override
            // scene.
            Program.RootScene.ReturnFromGame();
            Close();
        }

        public override void Close()
        {
            base.Close();
            Program.OverrideScene = null;
            // The main menu music starts whenever this scene closes.
            Music.Play("Soulcraft_Main");
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            loadingBar = GetChild<ProgressBar>("LoadingBar");
            if (loadingBar != null)
            {
                loadingBar.Visible = true;
            }
            Panel loadingBarPanel = GetChild<Panel>("PanelLoadingBar");
            if (loadingBarPanel != null)
            {
                loadingBarPanel.Visible = true;
            }
            Label continueLabel = GetChild<Label>("ContinueLabel");
            SoulcraftPanel hintPanel = GetChild<SoulcraftPanel>("HintPanel");
            SoulcraftLabel hintLabel = GetChild<SoulcraftLabel>("HintLabel");
            goldMemberLabel = GetChild<Label>("GoldMemberLabel");
            // Only outside the editor: the bar starts at zero, the continue label is hidden, the
            // hint text is filled, and the action buttons are hidden.
            if (!IsInEditor)
            {
                if (loadingBar != null)
                {
                    loadingBar.Progress = 0;
                }
                if (continueLabel != null)
                {
                    continueLabel.Visible = false;
                }
                if (hintLabel != null)
                {
                    // Fills the hint text from a random two-digit key such as loading_message_03,
                    // but the hint panel is hidden.
                    int randomHint = RandomHelper.RandomInt(1, 14);
                    hintLabel.Text = Localization.Get("loading_message_" + randomHint.ToString("00"));
                    hintPanel.Visible = false;
                }
                SetupDesign();
            }
        }

        /// <summary>
        /// Hides the four action buttons of the shared layout, each only if it is present.
        /// </summary>
        private void SetupDesign()
        {
            Panel cardLeft = GetChild<Panel>("CardLeft");
            Label headline = GetChild<Label>("Headline");
            Label hintLabel = GetChild<Label>("HintLabel");
            ActionButton buttonLeft = GetChild<ActionButton>("ButtonLeft");
            if (buttonLeft != null)
            {
                buttonLeft.Visible = false;
            }
            ActionButton buttonCenterLeft = GetChild<ActionButton>("ButtonCenterLeft");
            if (buttonCenterLeft != null)
            {
                buttonCenterLeft.Visible = false;
            }
            ActionButton buttonCenterRight = GetChild<ActionButton>("ButtonCenterRight");
            if (buttonCenterRight != null)
            {
                buttonCenterRight.Visible = false;
            }
            ActionButton buttonRight = GetChild<ActionButton>("ButtonRight");
            if (buttonRight != null)
            {
                buttonRight.Visible = false;
            }
        }
    }
}
