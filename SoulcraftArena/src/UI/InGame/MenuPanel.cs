/*
 * Runs the in-game options panel. AssignReferences looks up its children, hides the auto-buy and
 * team-chat controls, and wires the auto-skill checkbox, the two scale sliders and the change
 * button to Setup values. The Visible setter copies Setup into those controls and saves Settings
 * when the panel closes. With a gamepad active, Tick moves selectedGamePadIndex across three rows,
 * nudges the selected slider, and either toggles auto-skill or asks the GameScene to verify
 * surrender. Draw highlights the selected row. Tick, Draw and UpdateControl use fields set in
 * AssignReferences, so it must run first.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.InputSystem.interfaces;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Events;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Materials;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// Options menu. The gamepad index is 0 for auto-skill, 1 for UI scale and 2 for pad scale.
    /// </summary>
    public class MenuPanel : IngamePanel
    {
        #region Constants

        /// <summary>
        /// Both slider handlers play this sound, and GetPreloadData registers it.
        /// </summary>
        private const string SliderChangedSoundName = "menuselect";

        #endregion

        #region Variables

        /// <summary>
        /// Read at the end of AssignReferences. While it is null, the Visible setter skips syncing
        /// the controls and the auto-skill handlers leave Setup untouched.
        /// </summary>
        private BasePlayer player;
        private CheckBox autoSkillCheckBox;
        private Label autoSkillLabel;

        private Button exitButton;
        private Button changeButton;

        private Label pingLabel;

        private Material textSelectionMaterial;

        /// <summary>
        /// Tick keeps this within 0 to 2 by wrapping. OnLabelPressed resets it to 0. Draw picks the
        /// highlighted control from it, and OnChangeReleased acts only when it is 0.
        /// </summary>
        private int selectedGamePadIndex;

        private Panel changeControlHint;
        private Panel exitControlHint;

        private Slider padScaleSlider;
        private Slider uiScaleSlider;

        #endregion

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // The controls are refreshed from Setup on every visibility change, but only once
                // the own character is known.
                if (player != null)
                {
                    this.autoSkillCheckBox.IsChecked = Setup.AutoUpgradeSkills;
                    // Slider values are offset by 0.5 from the scalers, so a scaler of 1.0 shows
                    // as 0.5; the change handlers add the 0.5 back.
                    this.uiScaleSlider.SetValue(Setup.UiScaler - 0.5f);
                    this.padScaleSlider.SetValue(Setup.PadScaler - 0.5f);
                }

                // Settings are saved only when the menu goes from visible to hidden.
                if (Visible && !value)
                {
                    // Closed
                    Settings.Save();
                }

                // The base value is set last, so the save check above still sees the old
                // visibility. Setting it earlier would stop the visible-to-hidden save from ever
                // firing.
                base.Visible = value;
            }
        }

        public MenuPanel() : this(false)
        {
        }

        public MenuPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "OptionsNew";
            DefaultMaterial = null;

            HandleInput = true;

            // Drawn behind whichever row selectedGamePadIndex points at; it is created here rather
            // than in AssignReferences.
            this.textSelectionMaterial = new Material("Textselection");

        }

        public virtual void Apply(BasePlayer player)
        {
            this.exitButton.RemoveAllEventHandlers();
            // Apply clears the exit button's handlers and binds it to input 37.
            Input.AttachToButton(37, this.exitButton);
        }

        /// <summary>
        /// Each handler on the label, the sliders and the change button is added right after
        /// RemoveAllEventHandlers, so running this again does not stack duplicate handlers.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            var autoBuyCheckBox = GetChild<CheckBox>("AutoBuyCheckBox", true);
            autoBuyCheckBox.Visible = false;
            
            // The label identifier is spelled "AutobuyLabel" and has to match the content exactly.
            var autoBuyLabel = GetChild<Label>("AutobuyLabel", true);
            autoBuyLabel.Visible = false;

            var teamchatCheckBox = GetChild<CheckBox>("TeamChatCheckBox", true);
            teamchatCheckBox.Visible = false;
            
            var teamchatLabel = GetChild<Label>("TeamChatLabel", true);
            teamchatLabel.Visible = false;


            this.autoSkillLabel = GetChild<Label>("AutoSkillLabel", true);
            this.autoSkillLabel.Active = true;
            this.autoSkillLabel.HandleInput = true;
            this.autoSkillLabel.RemoveAllEventHandlers();
            this.autoSkillLabel.Pressed += OnLabelPressed;

            this.autoSkillCheckBox = GetChild<CheckBox>("AutoSkillCheckBox", true);
            // Changed is assigned rather than added, so any earlier delegate is replaced without a
            // separate clear.
            this.autoSkillCheckBox.Changed = OnChangeCheck;
            this.autoSkillCheckBox.IsChecked = Setup.AutoUpgradeSkills;

            this.padScaleSlider = GetChild<Slider>("PadScaleSlider", true);
            this.padScaleSlider.HandleInput = true;
            this.padScaleSlider.RemoveAllEventHandlers();
            this.padScaleSlider.Changed += OnPadSliderChanged;

            this.uiScaleSlider = GetChild<Slider>("UIScaleSlider", true);
            this.uiScaleSlider.HandleInput = true;
            this.uiScaleSlider.RemoveAllEventHandlers();
            this.uiScaleSlider.Changed += OnUiSliderChanged;
            

            // Unlike the other controls, the exit button keeps its handlers here; Apply is what
            // clears and rebinds it.
            this.exitButton = GetChild<Button>("ExitButton", true);
            this.changeButton = GetChild<Button>("ChangeButton", true);
            this.changeButton.RemoveAllEventHandlers();
            this.changeButton.Released += this.OnChangeReleased;
            this.pingLabel = GetChild<Label>("PingLabel", true);

            this.changeControlHint = GetChild<Panel>("ChangeKey", true);
            this.changeControlHint.Visible = false;

            this.exitControlHint = GetChild<Panel>("ExitKey", true);
            this.exitControlHint.Visible = false;


            // Read only after every control reference above is set, so a non-null player also
            // means the controls the Visible setter touches exist.
            player = MultiplayerSystem.Instance.OwnCharacter;
        }

        /// <summary>
        /// Pressing the label only moves the highlight to row 0 and does not toggle the checkbox;
        /// toggling happens in OnChangeReleased.
        /// </summary>
        private void OnLabelPressed(BaseControl sender)
        {
            if (sender == autoSkillLabel)
            {
                this.selectedGamePadIndex = 0;
            }
        }

        /// <summary>
        /// Only row 0 toggles anything here, because rows 1 and 2 are sliders that Tick changes
        /// with left and right.
        /// </summary>
        private void OnChangeReleased(BaseControl sender)
        {
            if (this.player != null)
            {
                switch (this.selectedGamePadIndex)
                {
                    case 0:
                        this.autoSkillCheckBox.IsChecked = !this.autoSkillCheckBox.IsChecked;
                        break;
                }

                // The setting is written from the checkbox state even when the index is not 0,
                // which simply stores the value it already has.
                Setup.AutoUpgradeSkills = this.autoSkillCheckBox.IsChecked;
            }
        }

        /// <summary>
        /// Reads IsChecked rather than the value argument, and stores nothing while the own
        /// character is unknown.
        /// </summary>
        private void OnChangeCheck(BaseControl sender, bool value)
        {
            if (this.player != null)
            {
                Setup.AutoUpgradeSkills = this.autoSkillCheckBox.IsChecked;
            }
        }

        private void OnUiSliderChanged(BaseControl sender, float newValue, float oldValue)
        {
            // Round trip: a slider value of 0.7 stores a UiScaler of 1.2, and the Visible setter
            // later shows 1.2 - 0.5 = 0.7 again.
            Setup.UiScaler = newValue + 0.5f;
            Sound.Play(SliderChangedSoundName);
        }

        private void OnPadSliderChanged(BaseControl sender, float newValue, float oldValue)
        {
            Setup.PadScaler = newValue + 0.5f;
            Sound.Play(SliderChangedSoundName);
        }

        protected override void Tick()
        {
            base.Tick();

            // Refreshed every tick, whatever the active device or visibility.
            this.pingLabel.Text = Localization.Get("ping") + ": " + NetworkHelper.LastPing;

            if (Input.ActiveDevice == DeviceType.Gamepad)
            {
                if (InputHelper.Check(GameInputAction.MenuPadUp))
                {
                    this.exitButton.Active = false;
                    // If Up and Down both register in one tick, the row is unchanged, but the exit
                    // button is still made inactive.
                    this.selectedGamePadIndex--;
                }

                if (InputHelper.Check(GameInputAction.MenuPadDown))
                {
                    this.exitButton.Active = false;
                    this.selectedGamePadIndex++;
                }

                // Moving down from pad scale wraps to auto-skill and marks the exit button active,
                // so A then asks to surrender.
                if (this.selectedGamePadIndex > 2)
                {
                    this.exitButton.Active = true;
                    this.selectedGamePadIndex = 0;
                }

                // Moving up from auto-skill wraps to pad scale.
                if (this.selectedGamePadIndex < 0){
                    this.selectedGamePadIndex = 2;
                }

                if (InputHelper.Check(GameInputAction.MenuPadLeft))
                {
                    // Row 0 maps to no slider, so left and right do nothing while auto-skill is
                    // selected.
                    var slider = this.selectedGamePadIndex == 1 ? this.uiScaleSlider :
                                    this.selectedGamePadIndex == 2 ? this.padScaleSlider : null;

                    if (slider != null)
                    {
                        // Left raises the selected slider by 0.1 and right lowers it.
                        slider.Value += 0.1f;
                    }
                }

                if (InputHelper.Check(GameInputAction.MenuPadRight))
                {
                    var slider = this.selectedGamePadIndex == 1 ? this.uiScaleSlider :
                                    this.selectedGamePadIndex == 2 ? this.padScaleSlider : null;

                    if (slider != null)
                    {
                        slider.Value -= 0.1f;
                    }
                }

                // A is checked first; in a tick where A is pressed, B and Back are not looked at.
                if (Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed)
                {
                    if (this.exitButton.Active)
                    {
                        var gameScene = (Program.OverrideScene as GameScene);

                        if (gameScene != null)
                        {
                            gameScene.VerifySurrender();
                        }
                    }
                    else
                    {
                        // Passing null is fine because OnChangeReleased does not use sender.
                        this.OnChangeReleased(null);
                    }
                }
                else if (Input.GamePad.GetState(GamePadButton.B) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.Back) == InputState.Pressed)
                {
                    // B and Back go to the surrender check whatever row is selected. Nothing
                    // happens unless the override scene is a GameScene.
                    var gameScene = (Program.OverrideScene as GameScene);

                    if (gameScene != null)
                    {
                        gameScene.VerifySurrender();
                    }
                }
            }
        }

        public override void Draw()
        {
            base.Draw();

            // base.Draw still runs while the panel is hidden; only the selection highlight depends
            // on Visible.
            if (!this.Visible)
            {
                return;
            }

            // The selection highlight follows selectedGamePadIndex whatever device is active.
            switch (this.selectedGamePadIndex)
            {
                case 0:
                    this.textSelectionMaterial.Draw(this.autoSkillLabel.DrawArea, this.autoSkillLabel.ClipArea);
                    break;
                case 1:
                    this.textSelectionMaterial.Draw(this.uiScaleSlider.DrawArea, this.uiScaleSlider.ClipArea);
                    break;
                case 2:
                    this.textSelectionMaterial.Draw(this.padScaleSlider.DrawArea, this.padScaleSlider.ClipArea);
                    break;
            }
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // The key hints stay hidden for a micro gamepad even when a gamepad is the active
            // device.
            bool useGamePad = Input.ActiveDevice == DeviceType.Gamepad && !Input.GamePad.IsMicroGamePad;

            this.changeControlHint.Visible = useGamePad;

            this.exitControlHint.Visible = useGamePad;
        }

        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            // The slider sound is preloaded so it does not have to load the first time it plays.
            data.AddSound(SliderChangedSoundName);
        }
    }
}
