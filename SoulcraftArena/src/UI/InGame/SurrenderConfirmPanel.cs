/*
 * Shows the in-game surrender prompt, with a "YesButton" that surrenders and a "NoButton" that
 * closes the prompt, and drives it from the gamepad. Tick moves the selection with the D-pad and
 * handles A, B, Y and Back while the prompt is visible. UpdateControl shows the button hints for a
 * full gamepad and colours the leave-penalty warning by the own character's LeaveCount.
 * AssignReferences must run before Tick and UpdateControl, because both use the buttons, hints and
 * labels that it fetches.
 */
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.InputSystem.interfaces;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Events;
using Delta.UserInterface.I18n;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.InGame
{
    [HideFromEditor]
    public class SurrenderConfirmPanel : IngamePanel
    {
        #region Variables

        private Button confirmExitButton;
        private Button cancelButton;

        private Panel noControlHint;
        private Panel yesControlHint;

        private Label warningLabel;
        private Label warningNumberLabel;

        #endregion

        public SurrenderConfirmPanel() : this(false)
        {
        }

        public SurrenderConfirmPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "ExitPanel";
        }

        protected override void Tick()
        {
            base.Tick();

            if (Visible && Input.ActiveDevice == DeviceType.Gamepad)
            {
                // D-pad left selects confirm and D-pad right selects cancel, so exactly one button
                // is Active; the selection uses a pressed state and does not follow held input.
                if (Input.GamePad.GetState(GamePadButton.DPadLeft) == InputState.Pressed)
                {
                    this.confirmExitButton.Active = true;
                    this.cancelButton.Active = false;
                }
                else
                {
                    if (Input.GamePad.GetState(GamePadButton.DPadRight) == InputState.Pressed)
                    {
                        this.confirmExitButton.Active = false;
                        this.cancelButton.Active = true;
                    }
                }


                // A acts on whichever button is currently selected: surrender if confirm is
                // active, otherwise close the prompt. Like B, it is not taken in the tick the
                // prompt opened, so the press that opened it is no answer.
                if (Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed && !IgnoreInput)
                {
                    if (this.confirmExitButton.Active)
                    {
                        // Only a GameScene override can surrender; under any other scene,
                        // confirming does nothing.
                        var gameScene = (Program.OverrideScene as GameScene);

                        if (gameScene != null)
                        {
                            gameScene.Surrender();
                        }
                    }
                    else
                    {
                        ToggleOpenClose();
                    }
                }

                if (Input.GamePad.GetState(GamePadButton.B) == InputState.Pressed && !IgnoreInput)
                {
                    ToggleOpenClose();
                }
                else if (Input.GamePad.GetState(GamePadButton.Y) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.Back) == InputState.Pressed )
                {
                    ToggleOpenClose();
                }

                // Cleared on every gamepad tick while the prompt is visible, so B and A only take
                // effect from the next tick onward.
                IgnoreInput = false;
            }
        }

        public virtual void Apply(BasePlayer player)
        {
            // Removes the confirm button's handlers before attaching it to input button 38, so
            // that binding becomes its only trigger.
            this.confirmExitButton.RemoveAllEventHandlers();
            Input.AttachToButton(38, this.confirmExitButton);
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            confirmExitButton = GetChild<Button>("YesButton");
            // Confirm starts out selected, so A surrenders unless the player first moves the
            // selection to cancel.
            this.confirmExitButton.Active = true;
            this.confirmExitButton.ActiveMaterial = new Delta.UserInterface.Materials.Material("StandardGlow");

            cancelButton = GetChild<Button>("NoButton");
            this.cancelButton.ActiveMaterial = new Delta.UserInterface.Materials.Material("StandardGlow");
            // Releasing the cancel button by touch or mouse closes the prompt, just as A on cancel
            // or B does.
            this.cancelButton.Released += this.OnCancel;

            this.GetChild<Label>("PingLabel").Visible = false;

            this.noControlHint = GetChild<Panel>("NoKey", true);
            this.yesControlHint = GetChild<Panel>("YesKey", true);

            this.warningLabel = GetChild<Label>("WarningLabel");
            this.warningLabel.Visible = true;

            this.warningNumberLabel = GetChild<Label>("WarningNumber");
            this.warningNumberLabel.Visible = true;
        }

        private void OnCancel(BaseControl sender)
        {
            ToggleOpenClose();
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            bool useGamePad = Input.ActiveDevice == DeviceType.Gamepad && !Input.GamePad.IsMicroGamePad;

            this.yesControlHint.Visible = useGamePad;
            this.noControlHint.Visible = useGamePad;

            var player = MultiplayerSystem.Instance.OwnCharacter;

            if (player != null)
            {
                var color = Delta.Utilities.Datatypes.Color.White;
                int number = 1;

                // LeaveCount 0 or 1 gives white and message 1, 2 gives yellow and message 2, and 3
                // or more gives red and message 3. For example, 5 leaves show the red
                // "msg_game_leaving_penalty3" text and "(5)".
                if (player.LeaveCount == 2)
                {
                    color = Delta.Utilities.Datatypes.Color.Yellow;
                    number = 2;
                }
                else if (player.LeaveCount >= 3)
                {
                    color = Delta.Utilities.Datatypes.Color.Red;
                    number = 3;
                }

                this.warningLabel.FontColor = color;
                this.warningNumberLabel.FontColor = color;

                this.warningLabel.Text = Localization.Get("msg_game_leaving_penalty" + number);
                this.warningNumberLabel.Text = "(" + player.LeaveCount + ")";
            }
        }
    }
}
