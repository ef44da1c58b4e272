/*
 * Routes gamepad commands into the menu UI and draws the highlight on the selected control.
 * HandleGamepadInput throttles commands to one per 175 ms, lets A close an open popup or message
 * box, sends Start to the on-screen keyboard when it is open and everything else to the active
 * page, then rebuilds the button mapping. UpdateGamepadButtonContext clears the global gamepad
 * mappings and lets at most one owner register its handlers, in the order keyboard, message box,
 * popup, page. Draw and the mapping rebuild act only while the third gamepad is the active device.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Materials;
using Delta.UserInterface.Scenes;
using Delta.Utilities.Datatypes;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Scenes.Popups.Base;
using SoulcraftArena.UI.Scenes.Popups.Menu;

namespace SoulcraftArena.UI

{
    public class UIGamepadHandler
    {
        public UIGamepadHandler()
        {
            this.mainTabHighlightMaterial = new Material("MainTabGlow");
            this.subTabHighlightMaterial = new Material("SubTabGlow");
            this.buttonHighlightMaterial = new Material("StandardGlow");
            this.textBoxHighlightMaterial = new Material("TextInputGlow");
            this.textBoxBigHighlightMaterial = new Material("TextInputBigGlow");
            this.lastGamepadInput = 0;
        }

        #region GamepadHandling
        /// <summary>
        /// Nine buttons in slot order; ActionButtonMaterials holds the prompt image for each slot
        /// at the same index, so the two arrays must keep the same order and length.
        /// </summary>
        public static GamePadButton[] UIGamePadMapping = {	GamePadButton.ButtonX,	//SLOT1
														GamePadButton.ButtonY,	//SLOT2
														GamePadButton.ButtonA,	//DEFAULT
														GamePadButton.ButtonB,	//UTILITY
														GamePadButton.LeftShoulder,	//TAB_LEFT
														GamePadButton.DPadLeft,	//LEFT
														GamePadButton.DPadRight,//RIGHT
														GamePadButton.DPadUp,	//UP
														GamePadButton.DPadDown	//DOWN
		};

        public static Material[] ActionButtonMaterials = {	new Material("ControllerButtonX"),	//SLOT1
                                                        new Material("ControllerButtonY"),	//SLOT2
                                                        new Material("ControllerButtonA"),	//DEFAULT
                                                        new Material("ControllerButtonB"),	//UTILITY
                                                        new Material("ControllerButtonL"),	//TAB_LEFT
                                                        new Material("ControllerLB"),	//LEFT
                                                        new Material("ControllerRB"),//RIGHT
                                                        new Material("ControllerLT"),	//UP
                                                        new Material("ControllerRT")	//DOWN
		};

        /// <summary>
        /// Minimum milliseconds between accepted commands: after an input at 1000 ms, others are
        /// dropped until Time.Milliseconds exceeds 1175, since the test is strictly greater.
        /// </summary>
        private const long GamepadInputRetriggerDelay = 175;

        private Material mainTabHighlightMaterial, subTabHighlightMaterial, buttonHighlightMaterial, textBoxHighlightMaterial, textBoxBigHighlightMaterial;
        /// <summary>
        /// Running counter for the glow pulse, advanced in Draw.
        /// </summary>
        private float currentGlowBlendColor;

        /// <summary>
        /// Time of the last accepted command; it starts at 0, so the first command passes once the
        /// clock exceeds 175 ms.
        /// </summary>
        private long lastGamepadInput;

        public void HandleGamepadInput(BaseControl childControl, InputCommand command)
        {
            // Non-gamepad commands and commands inside the delay window are dropped, and only
            // accepted commands move the timestamp forward.
            if (command.Device == InputDevice.GAMEPAD && Time.Milliseconds - this.lastGamepadInput > GamepadInputRetriggerDelay)
            {
                this.lastGamepadInput = Time.Milliseconds;
                BaseScene overrideScene = Program.OverrideScene;

                bool popupIsOpen = Program.RootScene.IsAnyPopupOpen();
                // A with a popup open closes it before anything else sees the command; the command
                // still goes on to the keyboard or page below.
                if (command.button == GamePadButton.ButtonA && popupIsOpen)
                {
                    Program.RootScene.ClosePopupScene();
                }

                // Checked after the popup close above; when both a popup and a message box are
                // open, one A press runs both closes.
                bool messageBoxIsOpen = Program.RootScene.IsAnyMessageBoxOpen();
                if (command.button == GamePadButton.ButtonA && messageBoxIsOpen)
                {
                    Program.RootScene.ClosePopupScene(true);
                }

                KeyboardPopup popup = Program.RootScene.GetUIInstance<KeyboardPopup>();
                // While the keyboard popup is open only Start acts, moving its selection from the
                // command's position; no button reaches the page then.
                if (popup != null && popup.IsOpen)
                {
                    if (command.button == GamePadButton.Start)
                    {
                        Point position = command.Position;
                        popup.selectNextButton(position);
                    }
                }
                else
                {
                    BaseMainPage activePage = Program.RootScene.GetActivePage();
                    if (activePage != null)
                        activePage.OnGamepadInput(childControl, command);
                }

                // Rebuilt after every accepted command, since the command may have closed the
                // popup or message box that owned the mapping.
                this.UpdateGamepadButtonContext();
            }
        }

        /// <summary>
        /// Empties the global gamepad mapping and the input notification list;
        /// UpdateGamepadButtonContext calls it before registering so handlers of the previous owner
        /// do not remain.
        /// </summary>
        public void ClearGamepadButtonContext()
        {
            CommandManager.Instance.GamePadControlMapping.Clear();
            BaseElement.InputNotificationElements.Clear();
        }

        public void UpdateGamepadButtonContext()
        {
            // Does nothing unless the third gamepad is active, leaving any existing mappings
            // untouched.
            if (Delta.InputSystem.Input.ActiveDevice != DeviceType.Gamepad3)
                return;


            this.ClearGamepadButtonContext();

            BaseScene overrideScene = Program.OverrideScene;

            BasePopupScene popup = Program.RootScene.GetActivePopup();
            BasePopupScene messageBox = Program.RootScene.GetActiveMessageBox();
            KeyboardPopup keyboard = Program.RootScene.GetUIInstance<KeyboardPopup>();

            // Priority order is keyboard, message box, popup, then the active page; only the first
            // match registers handlers.
            if (keyboard.Visible)
            {
                keyboard.RegisterGamepadHandlers();
            }
            else if (messageBox != null)
            {
                messageBox.RegisterGamepadHandlers();
            }
            else if (popup != null)
            {
                popup.RegisterGamepadHandlers();
            }
            else
            {
                BaseMainPage page = Program.RootScene.GetActivePage();
                if (page != null)
                    page.RegisterGamepadHandlers();
            }
        }
        #endregion

        #region Draw
        public void Draw()
        {
            if (Delta.InputSystem.Input.ActiveDevice == DeviceType.Gamepad3)
            {
                // Advances 180 units per second and restarts at 0 once past 360, so one cycle
                // takes about two seconds.
                this.currentGlowBlendColor += Time.RenderDelta * 180.0f;
                if (this.currentGlowBlendColor > 360.0f)
                    this.currentGlowBlendColor = 0.0f;

                Color blendColor = Color.White;
                // Alpha is the absolute sine of the counter, so it stays between 0 and 1.
                blendColor.A = 0.0f + (Delta.Utilities.Helpers.MathHelper.Abs(Delta.Utilities.Helpers.MathHelper.Sin(this.currentGlowBlendColor)) * 1.0f);


                BaseControl activeControl;
                GameScene gameScene = Program.OverrideScene as GameScene;
                BasePopupScene popup = Program.RootScene.GetActivePopup();
                BasePopupScene messageBox = Program.RootScene.GetActiveMessageBox();
                KeyboardPopup keyboard = Program.RootScene.GetUIInstance<KeyboardPopup>();

                // Only the keyboard, a message box or a popup gets a highlight here, checked in
                // that order.
                if (keyboard.Visible)
                {
                    activeControl = keyboard.GetActiveButton();
                    if (activeControl != null)
                    {
                        // Keyboard keys use the sub-tab glow.
                        activeControl.HighlightMaterial = this.subTabHighlightMaterial;

                        if (BaseElement.HighlightedElement != activeControl)
                            BaseElement.HighlightedElement = activeControl;
                    }
                }
                else if (popup != null || messageBox != null)
                {
                    // A message box takes precedence over a popup when both are open.
                    activeControl = messageBox != null ? messageBox.GetActiveElement() : popup.GetActiveElement();
                    if (activeControl != null)
                    {
                        // Checked before the TextBox and Button cases, so the first type that
                        // matches decides which glow is used.
                        if (activeControl is SoulcraftArena.UI.Buttons.ActionButton)
                            activeControl.HighlightMaterial = this.buttonHighlightMaterial;
                        else if (activeControl is TextBox)
                        {
                            // Large text inputs are recognised by their default material name and
                            // get the matching large glow.
                            if (activeControl.DefaultMaterial.Name == "TextInputBig")
                                activeControl.HighlightMaterial = this.textBoxBigHighlightMaterial;
                            else
                                activeControl.HighlightMaterial = this.textBoxHighlightMaterial;
                        }
                        else if (activeControl is Button)
                            activeControl.HighlightMaterial = this.subTabHighlightMaterial;

                        // Assigned only on change, so the global highlight is not reset every
                        // frame.
                        if (BaseElement.HighlightedElement != activeControl)
                            BaseElement.HighlightedElement = activeControl;
                    }
                }
            }
        }
        #endregion
    }
}
