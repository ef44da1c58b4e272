/*
 * Lets the user edit a TextBox through an on-screen keyboard that slides in from below, driven by
 * mouse or touch, gamepad navigation or a physical keyboard. Show copies the textbox text into the
 * popup's label. For password boxes it keeps the clear text in passwordText and shows one * per
 * character. Draw runs a small state machine on every frame: OnOpen slides the panels up, Opened
 * reads physical keys and typed text and mirrors the edit into the textbox, and OnClose slides
 * them down and then calls Close. On-screen KeyboardButtons are wired in AssignReferences to
 * ButtonPressed (Down, with a repeat timer) and ButtonReleased, and physical input is routed into
 * those same handlers. AssignReferences must have run before Show, because the label, panels and
 * button grid are only looked up there.
 */
using System.Collections.Generic;
using SoulcraftArena.UI.Buttons;
using Delta.Engine;
using Delta.InputSystem;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scenes;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Commands;

namespace SoulcraftArena.UI.Scenes.Popups.Menu
{
    // => Specify the preloading (to let the content manager know that this scene needs to be preloaded on profile startup!)
    [UICache]
    public class KeyboardPopup : BaseScene
    {
        // => The speed of the enter and leave transition
        private const float MovementSpeed = 2;

        /// <summary>
        /// The five function keys are kept out of SwitchKeyState and are handled by name in every
        /// input handler, while all other keys append their label text.
        /// </summary>
        private KeyboardButton shiftButton;
        private KeyboardButton specialButton;
        private KeyboardButton spaceButton;
        private KeyboardButton deleteButton;
        private KeyboardButton enterButton;
        /// <summary>
        /// In password mode this holds one * per character while passwordText holds the clear text;
        /// every append and delete keeps both strings the same length, which delete relies on when
        /// it trims passwordText after checking only the label.
        /// </summary>
        private Label label;
        /// <summary>
        /// Key state passed to SwitchKeyState: going by the handlers' comments, 0 comes from caps
        /// lock, 1 from lower case and 2 from the special layout.
        /// </summary>
        private int currentState = 0;
        private TextBox textbox = null;
        private string passwordText = "";
        /// <summary>
        /// Starts Closed, and Draw does no keyboard work in that state until Open switches it to
        /// OnOpen.
        /// </summary>
        private KeyboardState currentKeyboardState = KeyboardState.Closed;
        private Panel keyboardPanel = null;
        private Panel topBorderPanel = null;
        private Panel leftBorderPanel = null;
        private Panel rightBorderPanel = null;
        /// <summary>
        /// Last value of Keyboard.InputText that has been processed; HandleKeyboard compares
        /// against it to find only the newly typed characters.
        /// </summary>
        private string currentInputText;

        /// <summary>
        /// Gamepad cursor into keyboardButtons; selectNextButton keeps the row in 0..4 and the
        /// index inside the current row.
        /// </summary>
        private int currentRow;
        private int currenButtonIndex;
        private Button[][] keyboardButtons;

        /// <summary>
        /// Repeat timing for held space and delete: triggerTimer starts equal to retriggerDelay, so
        /// the first Down acts at once, and isFirstTrigger marks that no repeat has fired yet.
        /// </summary>
        private float retriggerDelay = 0.5f;
        private float triggerTimer = 0.5f;
        private bool isFirstTrigger = true;

        public delegate void KeyboardPopupClosed();
        /// <summary>
        /// Show replaces the handler rather than adding to it, and Close invokes it once and then
        /// sets it back to null.
        /// </summary>
        public event KeyboardPopupClosed OnKeyboardClosed;

        private enum KeyboardState
        {
            Opened, Closed, OnOpen, OnClose
        }

        public KeyboardPopup()
            : this(false)
        {
        }

        /// <summary>
        /// When the scene is not built from content, the content name is set so the named layout
        /// "Keyboard" is the one used.
        /// </summary>
        public KeyboardPopup(bool constructFromContent)
            : base(constructFromContent)
        {
            // => Specify the content name to use when not constructed from content
            contentName = "Keyboard";
        }

        /// <summary>
        /// If the popup is already open, the call does nothing. A null textbox only logs a warning,
        /// but the navigation reset and the delegate assignment below still run without opening.
        /// </summary>
        public void Show(TextBox usedTextbox, KeyboardPopupClosed closeDelegate)
        {
            // => Safety check
            if (IsOpen) { return; }

            // => Check if the passed textbox is not null
            if (usedTextbox != null)
            {
                textbox = usedTextbox;

                // => Set the text to be displayed inside the keyboard once opened, a *
                // => is displayed for each character when the textbox is using password
                if (textbox.UsePassword == true)
                {
                    // => For easy of character
                    passwordText = textbox.Text;
                    // Builds the mask from the clear text, so for example "abc" shows as "***".
                    label.Text = "";
                    for(int i =0 ; i < passwordText.Length;i++)
                    {
                        label.Text += "*";
                    }
                }
                else
                {
                    label.Text = textbox.Text;
                }

                // => Open the keyboard
                Open();
                // Open has already set the state to OnOpen; the offset below then pushes all four
                // panels down by the keyboard height so the next Draw calls can slide them back
                // up.
                Update();

                // => If the textbox is valid, set the keyboard offset so it is not displayed (transition)
                float offest = keyboardPanel.DrawArea.Height;
                keyboardPanel.DynamicOffset = new Point(0, offest);
                topBorderPanel.DynamicOffset = new Point(0, offest);
                rightBorderPanel.DynamicOffset = new Point(0, offest);
                leftBorderPanel.DynamicOffset = new Point(0, offest);
            }
            else
            {
                // => Show a warning
                Log.Warning("You try to open the keyboard with a null textbox!");
            }

            // => Reset button navigation at first.
            currenButtonIndex = 0;
            // Gamepad navigation always restarts at the first key of the top row.
            currentRow = 0;

            // => Set the close delegate
            OnKeyboardClosed = closeDelegate;
        }

        /// <summary>
        /// Only starts the slide-out; the actual Close happens in OnClose once the panel has moved
        /// below the scene.
        /// </summary>
        public void Hide()
        {
            currentKeyboardState = KeyboardState.OnClose;
        }

        /// <summary>
        /// Resets the layout on every open: shift goes back to state 1, inactive and enabled,
        /// special goes to state 1, and the letter keys get state 1 before the slide-in is
        /// requested.
        /// </summary>
        public override void Open()
        {
            // => Call the origin open method
            base.Open();

            // => Initialize
            shiftButton.State = 1;
            shiftButton.Active = false;
            shiftButton.Enable = true;
            specialButton.State = 1;
            specialButton.Active = false;
            currentState = 1;
            SwitchKeyState(currentState);
            currentKeyboardState = KeyboardState.OnOpen;
            Visible = true;
        }

        /// <summary>
        /// Called every frame while in OnOpen. Each step moves up by min(RenderDelta * 2, 0.02);
        /// for example, a RenderDelta of 0.016 gives 0.032, which is capped at 0.02. Once the
        /// panel's bottom is above the scene's bottom, all offsets snap to zero and input handling
        /// starts.
        /// </summary>
        void OnOpen()
        {
            // => Set the text
            Delta.InputSystem.Input.Keyboard.InputText = label.Text;
            // Seeding the buffer with the current text means HandleKeyboard later appends only
            // characters typed after opening, not the existing text again.
            currentInputText = label.Text;
            // => Place the on screen keyboard at the bottom
            if (keyboardPanel.DrawArea.Bottom < this.DrawArea.Bottom)
            {
                keyboardPanel.DynamicOffset = Point.Zero;
                topBorderPanel.DynamicOffset = Point.Zero;
                leftBorderPanel.DynamicOffset = Point.Zero;
                rightBorderPanel.DynamicOffset = Point.Zero;
                currentKeyboardState = KeyboardState.Opened;
            }
            else
            {
                // => Tranition the keyboard (enter)
                float transitionSpeed = System.Math.Min(Time.RenderDelta * MovementSpeed, 0.02f);
                keyboardPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y - transitionSpeed);
                topBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y - transitionSpeed);
                leftBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y - transitionSpeed);
                rightBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y - transitionSpeed);
            }
        }

        /// <summary>
        /// Called every frame while in OnClose. It moves down by the same capped step until the
        /// panel's top is below the scene's bottom, then parks the panels one keyboard height down,
        /// marks the state Closed and closes the scene.
        /// </summary>
        void OnClose()
        {
            if (keyboardPanel.DrawArea.Top > this.DrawArea.Bottom)
            {
                // => Set the keyboard offset so it is not displayed (transition)
                float offest = keyboardPanel.DrawArea.Height;
                keyboardPanel.DynamicOffset = new Point(0, offest);
                topBorderPanel.DynamicOffset = new Point(0, offest);
                leftBorderPanel.DynamicOffset = new Point(0, offest);
                rightBorderPanel.DynamicOffset = new Point(0, offest);
                currentKeyboardState = KeyboardState.Closed;
                Close();
            }
            else
            {
                // => Tranition the keyboard (leave)
                float transitionSpeed = System.Math.Min(Time.RenderDelta * MovementSpeed, 0.02f);
                keyboardPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y + transitionSpeed);
                topBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y + transitionSpeed);
                leftBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y + transitionSpeed);
                rightBorderPanel.DynamicOffset = new Point(keyboardPanel.DynamicOffset.X, keyboardPanel.DynamicOffset.Y + transitionSpeed);
            }
        }

        /// <summary>
        /// Closing through the base override always invokes the close delegate.
        /// </summary>
        public override void Close()
        {
            Close(false);
        }

        /// <summary>
        /// Passing true skips the callback, but the delegate is still cleared. Setting textbox to
        /// null makes later button events return early in both release handlers.
        /// </summary>
        public void Close(bool disableKeyboardCloseDelegate)
        {
            // => Call the origin Close method
            base.Close();

            this.Visible = false;

            // => Clean up the textbox
            textbox = null;

            // => Hide cursor
            TextBox.GlobalShowCursor = false;

            // => Call the delegate (if not null)
            if (OnKeyboardClosed != null && disableKeyboardCloseDelegate == false)
            {
                // Runs before the gamepad context update and before the delegate is reset, so the
                // handler still sees the popup as just closed.
                OnKeyboardClosed();
            }

            // => Set the buttoncontext to none
            Program.RootScene.GamepadInputHandler.UpdateGamepadButtonContext();

            // => Reset delegate
            OnKeyboardClosed = null;
        }

        /// <summary>
        /// Out-of-range values are ignored. Otherwise the state is pushed to every KeyboardButton
        /// reached by ForEachElement except the five function keys, which keep their own states.
        /// </summary>
        private void SwitchKeyState(int state)
        {
            // => Set the state between 0-2 (translate to every button)
            if (state < 0 || state > 2)
            {
                return;
            }
                

            ForEachElement((element) =>
            {
                // => Get the element as KeyboardButton
                KeyboardButton button = element as KeyboardButton;

                // => Check if the button is not null and not of one of the elements which should not be changed
                if (button != null)
                {
                    if (button != shiftButton && button != specialButton && button != spaceButton && button != deleteButton && button != enterButton)
                    {
                        //Set State
                        button.State = state;
                    }
                }

                // => Continue execution
                return true;
            }, true);
        }

        /// <summary>
        /// Returns the first KeyboardButton in the keyboard panel whose label text equals the given
        /// string at call time; returning false from the callback stops the search at that match.
        /// It returns null when nothing matches or the panel is missing.
        /// </summary>
        private Button GetValidButton(string text)
        {
            Button validButton = null;

            if(keyboardPanel != null)
            {
                keyboardPanel.ForEachElement((element) =>
                {
                    // => Get the element as KeyboardButton
                    KeyboardButton button = element as KeyboardButton;

                    // => Check if the button is not null and not of one of the elements which should not be changed
                    if (button != null && button.ButtonLabel != null)
                    {
                        // Buttons with ContentValues set never match; the release handlers do not
                        // append text for them either.
                        if (!button.ContentValues)
                        {
                            if (text == button.ButtonLabel.Text)
                            {
                                validButton = button;
                                return false;
                            }   
                        }                    
                    }

                    // => Continue execution
                    return true;
                }, true);
            }

            return validButton;
        }


        /// <summary>
        /// Outside the editor, Released and Down are attached to every KeyboardButton found, so
        /// on-screen presses reach ButtonPressed and ButtonReleased. The named child lookups and
        /// the grid built below are what Show, the slide transitions and the gamepad navigation
        /// depend on.
        /// </summary>
        public override void AssignReferences()
        {
            // => Call the origin method
            base.AssignReferences();

            if(!IsInEditor)
            {
                // => Add events to keyboardButtons
                this.ForEachElement((child) =>
                {
                    KeyboardButton button = child as KeyboardButton;

                    if (button != null)
                    {
                        button.Released += ButtonReleased;
                        button.Down += ButtonPressed;
                    }

                    return true;
                }, true);
            }
           

            // => Get the child elements
            keyboardPanel = GetChild<Panel>("KeyboardBlock");
            topBorderPanel = GetChild<Panel>("PanelTop");
            leftBorderPanel = GetChild<Panel>("PanelLeft");
            rightBorderPanel = GetChild<Panel>("PanelRight");
            label = keyboardPanel.GetChild<Label>("Textbox");
            label.LimitVisibleCharacters = true;
            // The label's visible-character limit is set to 60, separate from the textbox's own
            // LimitedCharacterCount, which limits input.
            label.LimitedVisibleCharacterCount = 60;

            shiftButton = keyboardPanel.GetChild<KeyboardButton>("KeyboardButtonShift", true);
            specialButton = keyboardPanel.GetChild<KeyboardButton>("KeyboardButtonABC", true);
            spaceButton = keyboardPanel.GetChild<KeyboardButton>("KeyboardButtonSpace", true);
            deleteButton = keyboardPanel.GetChild<KeyboardButton>("KeyboardButtonDelete", true);
            enterButton = keyboardPanel.GetChild<KeyboardButton>("KeyboardButtonEnter", true);

            // Five rows, read from PannelRow1 to PannelRow5; selectNextButton clamps the row to 4
            // to match.
            int rowCount = 5;

            keyboardButtons = new KeyboardButton[rowCount][];

            for (int i = 0 ; i < rowCount; i++)
            {
                List<BaseElement> rowChildren = keyboardPanel.GetChild<Panel>("PannelRow" + (i + 1)).GetChildren(0);
                // Rows may have different lengths. A child that is not a KeyboardButton is stored
                // as a null entry, because of the as-cast.
                keyboardButtons[i] = new KeyboardButton[rowChildren.Count];
                for (int j = 0 ; j < rowChildren.Count; j++)
                {
                    keyboardButtons[i][j] = rowChildren[j] as KeyboardButton;
                }
            }
        }

        /// <summary>
        /// A is bound to the button GetActiveButton returns at the time of this call, not looked up
        /// again when pressed. B commits through Enter and X deletes.
        /// </summary>
        public void RegisterGamepadHandlers()
        {
            CommandManager.Instance.GamePadControlMapping.Add(
                Delta.InputSystem.Buttons.GamePadButton.A,
                GetActiveButton());

            CommandManager.Instance.GamePadControlMapping.Add(
                Delta.InputSystem.Buttons.GamePadButton.B,
                enterButton);

            CommandManager.Instance.GamePadControlMapping.Add(
                Delta.InputSystem.Buttons.GamePadButton.X,
                deleteButton);
        }

        /// <summary>
        /// X is checked before Y, so a diagonal stick moves both ways. Positive Y moves up a row,
        /// which means a lower row index. After a row change the index is clamped to the new row:
        /// for example, index 9 in a row of 10 becomes 6 in a row of 7.
        /// </summary>
        public void selectNextButton(Point direction)
        {
            if (direction.X >= 0.5)
            {
                currenButtonIndex = System.Math.Min(currenButtonIndex + 1, keyboardButtons[currentRow].Length - 1);
            }
            else if (direction.X <= -0.5)
            {
                currenButtonIndex = System.Math.Max(currenButtonIndex - 1, 0);
            }

            if (direction.Y >= 0.5)
            {
                currentRow = System.Math.Max(currentRow - 1, 0);
                currenButtonIndex = System.Math.Min(currenButtonIndex, keyboardButtons[currentRow].Length - 1);
            }
            else if (direction.Y <= -0.5)
            {
                currentRow = System.Math.Min(currentRow + 1, 4);
                currenButtonIndex = System.Math.Min(currenButtonIndex, keyboardButtons[currentRow].Length - 1);
            }
        }

        public BaseControl GetActiveButton()
        {
            // A row without keys (no layout gives them here) has no active key.
            return currenButtonIndex < keyboardButtons[currentRow].Length ? keyboardButtons[currentRow][currenButtonIndex] : null;
        }

        /// <summary>
        /// Handles a completed click. Enter writes the text back to the textbox and starts the
        /// slide-out. Shift toggles between states 0 and 1. Special toggles the special layout.
        /// Character keys append their label, respecting the textbox limit and the password mask.
        /// </summary>
        private void ButtonReleased(BaseControl sender)
        {
            if(textbox == null || label == null)
            {
                return;
            }

            KeyboardButton b = sender as KeyboardButton;

            if(b == null)
            {
                return;
            }

            // Space and delete act on Down while held; a press that raised no Down (a pad's A or X)
            // acts below. On release after a Down only the repeat timer is reset.
            if ((b == spaceButton || b == deleteButton) && !isFirstTrigger)
            {
                KeyBoardButtonReleased(b);
                return;
            }

            if (b == enterButton)
            {
                // => Close
                if (textbox.UsePassword == true)
                {
                    // The clear text goes back to the textbox and the buffer is emptied, so a
                    // later Show starts fresh from the textbox value.
                    textbox.Text = passwordText;
                    passwordText = "";
                }
                else
                {
                    textbox.Text = label.Text;
                    label.Text = "";
                }
                // Leaving the Opened state stops HandleKeyboard, so the per-frame mirror no longer
                // overwrites the text just committed.
                currentKeyboardState = KeyboardState.OnClose;
                // => Reset ButtonContext
                Program.RootScene.GamepadInputHandler.ClearGamepadButtonContext();
            }
            else if (b == shiftButton)
            {
                // => Switch CapsLock / LowerCase
                b.State = b.State = b.State == 0 ? 1 : 0;
                // Active is on exactly when the state is 0, so for example pressing shift in state
                // 1 gives state 0 with Active true.
                b.Active = b.State == 0;
                currentState = b.State;
                SwitchKeyState(currentState);
            }
            else if (b == spaceButton)
            {
                // => Append whitespace
                if (textbox.UsePassword == true)
                {
                    // => Keep a * for each added whitespace
                    passwordText += " ";
                    label.Text += "*";
                }
                else
                {
                    label.Text += " ";
                }
            }
            else if (b == deleteButton)
            {
                // => Delete the last character
                if (label.Text.Length > 0)
                {
                    // Both strings lose their last character together, which keeps the mask and
                    // the clear text the same length.
                    label.Text = label.Text.Remove(label.Text.Length - 1);
                    if (textbox.UsePassword == true)
                    {
                        passwordText = passwordText.Remove(passwordText.Length - 1);
                    }
                }
            }
            else if (b == specialButton)
            {
                // => Switch Special / ABC
                b.State = b.State == 0 ? 1 : 0;
                b.Active = (b.State == 0);

                if (b.State == 0)
                {
                    // The special layout forces shift to state 0 and disables it. Leaving special
                    // restores shift to state 1 and enables it, so the keys return to state 1.
                    currentState = 2;   // => Special
                    shiftButton.State = 0;
                    shiftButton.Enable = false;
                }
                else
                {
                    currentState = 1;
                    shiftButton.State = 1;
                    shiftButton.Enable = true;
                }

                SwitchKeyState(currentState);
            }
            else
            {
                // => If the button is not a function button
                if (!b.ContentValues)
                {
                    string buttonText = b.ButtonLabel.Text;
                    if (textbox.UsePassword == true)
                    {
                        // => Check if the maximum of characters is reached
                        if (textbox.LimitedCharacterCount == -1 || (passwordText.Length < textbox.LimitedCharacterCount))
                        {
                            // => Decrypted text
                            passwordText += buttonText;
                            // => For easy of character
                            for (int i = 0 ; i < buttonText.Length ; i++)
                            {
                                label.Text += "*";
                            }
                        }
                    }
                    else
                    {
                        if (textbox.LimitedCharacterCount == -1 || (label.Text.Length < textbox.LimitedCharacterCount))
                        {
                            // => Append
                            label.Text += buttonText;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Release path used by physical keys and by held space or delete. Enter and character keys
        /// behave as in ButtonReleased. Shift always ends at state 1, undoing the state 0 that
        /// ButtonPressed sets while it is held. Space and delete only reset the repeat timer,
        /// because their action already ran on Down.
        /// </summary>
        private void KeyBoardButtonReleased(BaseControl sender)
        {
            if (textbox == null || label == null)
            {
                return;
            }

            KeyboardButton b = sender as KeyboardButton;

            if (b == null)
            {
                return;
            }

            if (b == enterButton)
            {
                // => Close
                if (textbox.UsePassword == true)
                {
                    textbox.Text = passwordText;
                    passwordText = "";
                }
                else
                {
                    textbox.Text = label.Text;
                    label.Text = "";
                }
                currentKeyboardState = KeyboardState.OnClose;
                // => Reset ButtonContext
                Program.RootScene.GamepadInputHandler.ClearGamepadButtonContext();
            }
            else if (b == shiftButton)
            {
                // => Switch back to LowerCase
                b.State = b.State = b.State == 0 ? 1 : 1;
                b.Active = b.State == 0;
                currentState = b.State;
                SwitchKeyState(currentState);
            }
            else if (b == spaceButton)
            {
                // Setting the timer back to retriggerDelay with isFirstTrigger true makes the next
                // Down act at once and get the long first delay again.
                triggerTimer = retriggerDelay;
                isFirstTrigger = true;
            }
            else if (b == deleteButton)
            {
                triggerTimer = retriggerDelay;
                isFirstTrigger = true;
            }
            else
            {
                // => If the button is not a function button
                if (!b.ContentValues)
                {
                    string buttonText = b.ButtonLabel.Text;
                    if (textbox.UsePassword == true)
                    {
                        // => Check if the maximum of characters is reached
                        if (textbox.LimitedCharacterCount == -1 || (passwordText.Length < textbox.LimitedCharacterCount))
                        {
                            // => Decrypted text
                            passwordText += buttonText;
                            // => For easy of character
                            for (int i = 0 ; i < buttonText.Length ; i++)
                            {
                                label.Text += "*";
                            }
                        }
                    }
                    else
                    {
                        if (textbox.LimitedCharacterCount == -1 || (label.Text.Length < textbox.LimitedCharacterCount))
                        {
                            // => Append
                            label.Text += buttonText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised on Down. TickDelta is added to the repeat timer before the sender is even
        /// checked, so Downs from any button advance it. Shift is held in state 0 for as long as it
        /// is down.
        /// </summary>
        private void ButtonPressed(BaseControl sender)
        {
            // Add Time

            triggerTimer += Time.TickDelta;

            KeyboardButton b = sender as KeyboardButton;

            if (b == null)
            {
                return;
            }

            if (b == shiftButton)
            {
                // => Switch to CapsLock
                b.State = b.State = b.State == 0 ? 0 : 0;
                b.Active = b.State == 0;
                currentState = b.State;
                SwitchKeyState(currentState);
            }
            else if (b == deleteButton)
            {
                // The action fires only once the accumulated timer reaches retriggerDelay (0.5);
                // the timer starts there, so the first Down deletes at once.
                if (triggerTimer >= retriggerDelay)
                {
                    // => Delete the last character
                    if (label.Text.Length > 0)
                    {
                        label.Text = label.Text.Remove(label.Text.Length - 1);
                        if (textbox.UsePassword == true)
                        {
                            passwordText = passwordText.Remove(passwordText.Length - 1);
                        }
                    }

                    if (isFirstTrigger)
                    {
                        // After the first action the timer restarts at -7, so the accumulated
                        // TickDelta must rise by 7.5 before the next repeat. After that, each
                        // repeat resets it to 0 and needs only 0.5.
                        triggerTimer = -7;
                        isFirstTrigger = false;
                    } else
                    {
                        triggerTimer = 0;
                    }
                    
                }
            }
            else if (b == spaceButton)
            {
                if (triggerTimer >= retriggerDelay)
                {
                    // => Append whitespace
                    if (textbox.UsePassword == true)
                    {
                        // => Keep a * for each added whitespace
                        passwordText += " ";
                        label.Text += "*";
                    }
                    else
                    {
                        label.Text += " ";
                    }
                    // Uses the same repeat scheme as delete: an immediate first space, then a long
                    // pause, then one space every 0.5 of accumulated TickDelta.
                    if (isFirstTrigger)
                    {
                        triggerTimer = -7;
                        isFirstTrigger = false;
                    } else
                    {
                        triggerTimer = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the state's work for this frame before the base drawing; the Closed state does
        /// nothing here.
        /// </summary>
        public override void Draw()
        {
            switch (currentKeyboardState)
            {
                case KeyboardState.OnOpen:
                    {
                        OnOpen();
                    }
                    break;
                case KeyboardState.OnClose:
                    {
                        OnClose();
                    }
                    break;
                case KeyboardState.Opened:
                    {
                        HandleKeyboard();
                    }
                    break;

            }
            base.Draw();
        }

        /// <summary>
        /// Physical input comes from two sources. Released function keys (shift, Enter or Tab,
        /// Backspace, Space) are routed into the button handlers, then characters newly added to
        /// the platform's InputText are applied as if typed on screen.
        /// </summary>
        private void HandleKeyboard()
        {
            foreach (Delta.InputSystem.Data.KeyboardData keyData in Delta.InputSystem.Input.Keyboard.ActiveButtons)
            {
                InputState state = keyData.InputState;

                if (state == InputState.Released)
                {
                    // => Shift button
                    if (keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.LeftShift || keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.RightShift || keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.Shift)
                    {
                        KeyBoardButtonReleased(shiftButton);
                    }
                    // => Enter button
                    else if (keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.Enter || keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.Tab) 
                    {
                        KeyBoardButtonReleased(enterButton);
                    }
                    else if(keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.Back)
                    {
                        // Press then release gives exactly one deletion for each Backspace
                        // release: after the previous release the timer is at 0.5, so the added
                        // TickDelta makes the press delete, and the release resets the timer and
                        // isFirstTrigger again.
                        ButtonPressed(deleteButton);
                        KeyBoardButtonReleased(deleteButton);
                    }
                    else if(keyData.KeyboardButton == Delta.InputSystem.Buttons.KeyboardButton.Space && textbox.AllowWhitespace == true)
                    {
                        // Only when the textbox allows whitespace, and this path just resets the
                        // space repeat timer; any space character in the typed text is handled by
                        // the diff below.
                        KeyBoardButtonReleased(spaceButton);
                    }
                }
            }


            // Only growth is applied: with old "ab" and new "abcd", newLetters is "cd" and each
            // character is handled in order. A shorter or equal-length buffer appends nothing.
            string newText = Delta.InputSystem.Input.Keyboard.InputText;
            string oldText = currentInputText;

            // Text got appended.
            if (newText.Length > oldText.Length)
            {
                // Iterate each new appended letter.
                string newLetters = oldText.Length > 0 ? newText.Remove(0, oldText.Length) : newText;
                for (int i = 0 ; i < newLetters.Length ; i++)
                {
                    var letter = newLetters[i].ToString();
                    Button triggeredButton = GetValidButton(letter);

                    // A character matching the space key's label is skipped here.
                    if (triggeredButton == spaceButton)
                    {
                        continue;
                    }

                    if (triggeredButton != null && triggeredButton != spaceButton)
                    {
                        // Routing through ButtonReleased applies the same limit, password masking
                        // and function-key behaviour as an on-screen tap of that key.
                        ButtonReleased(triggeredButton);
                    }
                    else
                    {
                        // Emulate appending letters.
                        string buttonText = letter;
                        if (textbox.UsePassword == true)
                        {
                            // => Check if the maximum of characters is reached
                            if (textbox.LimitedCharacterCount == -1 || (passwordText.Length < textbox.LimitedCharacterCount))
                            {
                                // => Decrypted text
                                passwordText += buttonText;
                                // => For easy of character
                                for (int j = 0 ; j < buttonText.Length ; j++)
                                {
                                    label.Text += "*";
                                }
                            }
                        }
                        else
                        {
                            if (textbox.LimitedCharacterCount == -1 || (label.Text.Length < textbox.LimitedCharacterCount))
                            {
                                // => Append
                                label.Text += buttonText;
                            }
                        }                      
                    }
                }
            }

            // Keep the last seen input text so next frame only the newly added letters are
            // applied, then mirror the edit into the textbox every frame while open (Enter has
            // already written the text back and cleared the buffer).
            currentInputText = newText;
            if (currentKeyboardState == KeyboardState.Opened)
                textbox.Text = textbox.UsePassword == true ? passwordText : label.Text;
        }
    }
}
