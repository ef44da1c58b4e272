/*
 * Input layer over the engine's Input system: SetupGameButtons registers keyboard, gamepad, stick
 * and touch bindings under GameInputAction and GameStickAction ids, and Check and GetStick query
 * them by casting those enums to the same ints. AnyInput and IsNoKeyboardModifierPressed read raw
 * device states directly instead of going through the bindings. The hint methods choose a texture
 * name for an action from the active device, taking the action's buttons from InputMap and mapping
 * them through static tables built on first use. Every hint path returns an empty string when no
 * button matches or Input.GamePad.IsMicroGamePad is true.
 */
using System.Collections.Generic;


using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.InputSystem.Devices;
using Delta.Utilities.Datatypes;
using Delta.Engine;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// This class combines touch frames gestures and button singles.
    /// With this class you can check if an button was pressed instead of checking if a gesture was drawn.
    /// </summary>
    public class InputHelper
    {
        #region Methods

        /// <summary>
        /// Is no key modifer (Alt, Ctrl, Shift) pressed.
        /// </summary>
        /// <returns>Is no key modifier pressed.</returns>
        public static bool IsNoKeyboardModifierPressed()
        {
            // Only the Pressed state counts as held; a modifier key in any other state, including
            // Down, lets this return true.
            return (Input.Keyboard.GetState(KeyboardButton.AltLeft) != InputState.Pressed
                    && Input.Keyboard.GetState(KeyboardButton.AltRight) != InputState.Pressed
                    && Input.Keyboard.GetState(KeyboardButton.ControlLeft) != InputState.Pressed
                    && Input.Keyboard.GetState(KeyboardButton.ControlRight) != InputState.Pressed
                    && Input.Keyboard.GetState(KeyboardButton.ShiftLeft) != InputState.Pressed);
        }

        /// <summary>
        /// Is any input made.
        /// </summary>
        /// <returns>Input available or not.</returns>
        internal static bool AnyInput()
        {
            // Scans active touches for one in the Up state; null entries are skipped and the scan
            // stops at the first match.
            bool touchCondition = false;
            if (Input.Touch.ActiveButtons.Count > 0)
            {
                foreach (BaseData singleData in Input.Touch.ActiveButtons)
                {
                    if (singleData != null && singleData.InputState == InputState.Up)
                    {
                        touchCondition = true;
                        break;
                    }
                }
            }
            // Any one source is enough: Escape, Space or Enter, the left or right mouse button in
            // the Up state, a matching touch, or any gamepad input.
            return (Input.Keyboard.GetState(KeyboardButton.Escape) == InputState.Up
                    || Input.Keyboard.GetState(KeyboardButton.Space) == InputState.Up
                    || Input.Keyboard.GetState(KeyboardButton.Enter) == InputState.Up
                    || Input.Mouse.GetState(MouseButton.LeftButton) == InputState.Up
                    || Input.Mouse.GetState(MouseButton.RightButton) == InputState.Up
                    || touchCondition
                    || Input.HasAnyGamepadInput());
        }

        public static void SetupGameButtons()
        {
            // InputMap is set up first; the hint methods later read their per-action button lists
            // from it.
            InputMap.Instance.Setup();

            //Add Keyboard mappings.
            Input.AddButton((int)GameInputAction.Quit, (int)KeyboardButton.Escape, InputState.Down);
            // One key can feed several actions: Space is bound to Quit, Start and Jump, so a
            // single Space press can satisfy all three checks at once.
            Input.AddButton((int)GameInputAction.Quit, (int)KeyboardButton.Space, InputState.Down);
            Input.AddButton((int)GameInputAction.Quit, (int)KeyboardButton.Enter, InputState.Down);

            Input.AddButton((int)GameInputAction.Start, (int)KeyboardButton.Space, InputState.Down);

            // Jump and the four movement actions are bound for both Pressed and Down, so either
            // state of the key triggers the action.
            Input.AddButton((int)GameInputAction.Jump, (int)KeyboardButton.Space, InputState.Pressed);
            Input.AddButton((int)GameInputAction.Jump, (int)KeyboardButton.Space, InputState.Down);

            //Add Keyboard mappings - Movement and Highlights
            Input.AddButton((int)GameInputAction.MoveLeft, (int)KeyboardButton.A, InputState.Pressed);
            Input.AddButton((int)GameInputAction.MoveLeft, (int)KeyboardButton.A, InputState.Down);

            Input.AddButton((int)GameInputAction.MoveRight, (int)KeyboardButton.D, InputState.Pressed);
            Input.AddButton((int)GameInputAction.MoveRight, (int)KeyboardButton.D, InputState.Down);

            Input.AddButton((int)GameInputAction.MoveUp, (int)KeyboardButton.W, InputState.Pressed);
            Input.AddButton((int)GameInputAction.MoveUp, (int)KeyboardButton.W, InputState.Down);

            Input.AddButton((int)GameInputAction.MoveDown, (int)KeyboardButton.S, InputState.Pressed);
            Input.AddButton((int)GameInputAction.MoveDown, (int)KeyboardButton.S, InputState.Down);

            //Add Gamepad mappings.
            Input.AddButton((int)GameInputAction.Quit, (int)GamePadButton.B, InputState.Down);

            Input.AddButton((int)GameInputAction.Start, (int)GamePadButton.Start, InputState.Down);

            //Add stick mapping
            Input.AddButton((int)GameInputAction.MoveRight, (int)GamePadButton.DPadHorizontal, new Point(0.25f, 0f));
            Input.AddButton((int)GameInputAction.MoveLeft, (int)GamePadButton.DPadHorizontal, new Point(-0.25f, 0f));
            Input.AddButton((int)GameInputAction.MoveUp, (int)GamePadButton.DPadVertical, new Point(0f, 0.25f));
            Input.AddButton((int)GameInputAction.MoveDown, (int)GamePadButton.DPadVertical, new Point(0f, -0.25f));

            // The left and right sticks feed the two movement stick actions that GetStick reads
            // back.
            Input.AddStick((int)GameStickAction.MovementPrimary, (int)GamePadStick.Left);
            Input.AddStick((int)GameStickAction.MovementSecondary, (int)GamePadStick.Right);

            //Add touch mappings.
            Input.AddButton((int)GameInputAction.Quit, (int)TouchId.AnyScreenInput, InputState.Down);
            Input.AddButton((int)GameInputAction.Start, (int)TouchId.AnyScreenInput, InputState.Up);
            Input.AddButton((int)GameInputAction.MoveDown, (int)TouchId.AnyScreenInput, InputState.Up);
        }

        public static bool Check(GameInputAction gameInputAction)
        {
            // Looks the binding up by the same int cast used at registration, so the enum values
            // act as binding ids.
            return Input.CheckButton((int)gameInputAction);
        }

        public static Point GetStick(GameStickAction gameStickAction)
        {
            return Input.GetStick((int)gameStickAction);
        }

        public static string GetHintTextureName(GameInputAction inputAction)
        {
            // The micro gamepad check comes before the device switch, so it blocks hints for every
            // device, not only the gamepad.
            if (Input.GamePad.IsMicroGamePad)
            {
                return "";
            }
            // Keyboard and Mouse share one lookup; any device not listed yields an empty string.
            switch (Input.ActiveDevice)
            {
                case DeviceType.GamePad:
                    return GetGamePadHintTextureName(inputAction);
                case DeviceType.Touch:
                    return GetTouchHintTextureName(inputAction);
                case DeviceType.Keyboard:
                case DeviceType.Mouse:
                    return GetKeyboardMouseHintTextureName(inputAction);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Built on the first gamepad hint request and reused afterwards; the flag, rather than a
        /// null check, decides whether to build it.
        /// </summary>
        static Dictionary<GamePadButton, string> GamePadButtonHints;
        static bool gamePadButtonsInitialized = false;

        public static string GetGamePadHintTextureName(GameInputAction inputAction)
        {
            if (Input.GamePad.IsMicroGamePad)
            {
                return "";
            }

            // The action's buttons come from InputMap in list order, and that order decides the
            // hint when several buttons have entries.
            List<GamePadButton> gamepadButtons = InputMap.Instance.GetGamepadButtons(inputAction);
            if (!gamePadButtonsInitialized)
            {
                GamePadButtonHints = new Dictionary<GamePadButton, string>();
                GamePadButtonHints.Add(GamePadButton.A, "XboxA");
                GamePadButtonHints.Add(GamePadButton.B, "XboxB");
                GamePadButtonHints.Add(GamePadButton.X, "XboxX");
                GamePadButtonHints.Add(GamePadButton.Y, "XboxY");
                GamePadButtonHints.Add(GamePadButton.LeftShoulder, "XboxLB");
                GamePadButtonHints.Add(GamePadButton.RightShoulder, "XboxRB");
                GamePadButtonHints.Add(GamePadButton.LeftTrigger, "XboxLT");
                GamePadButtonHints.Add(GamePadButton.RightTrigger, "XboxRT");
                GamePadButtonHints.Add(GamePadButton.DPadUp, "ControllerCrossTop");
                GamePadButtonHints.Add(GamePadButton.DPadDown, "ControllerCrossBottom");
                GamePadButtonHints.Add(GamePadButton.DPadLeft, "ControllerCrossLeft");
                GamePadButtonHints.Add(GamePadButton.DPadRight, "ControllerCrossRight");
                gamePadButtonsInitialized = true;
            }
            // The first button with an entry wins and buttons without one, such as DPadHorizontal
            // or Start, are skipped; for a list of Start then A the result is the A entry.
            foreach (GamePadButton gamePadButton in gamepadButtons)
            {
                if (GamePadButtonHints.ContainsKey(gamePadButton))
                {
                    return GamePadButtonHints[gamePadButton];
                }
            }

            return "";
        }

        /// <summary>
        /// The keyboard and mouse tables follow the same build-once pattern as the gamepad table,
        /// each guarded by its own flag.
        /// </summary>
        static Dictionary<KeyboardButton, string> KeyboardButtonHints;
        static bool keyBoardButtonsInitialized = false;
        static Dictionary<MouseButton, string> MouseButtonHints;
        static bool mouseButtonsInitialized = false;

        public static string GetKeyboardMouseHintTextureName(GameInputAction inputAction)
        {
            if (Input.GamePad.IsMicroGamePad)
            {
                return "";
            }

            List<KeyboardButton> keyboardButtons = InputMap.Instance.GetKeyboardButtons(inputAction);
            List<MouseButton> mouseButtons = InputMap.Instance.GetMouseButtons(inputAction);

            if (!keyBoardButtonsInitialized)
            {
                KeyboardButtonHints = new Dictionary<KeyboardButton, string>();
                // Entries cover only the letter keys A to Z and the digit keys D0 to D9.
                KeyboardButtonHints.Add(KeyboardButton.A, "PCA");
                KeyboardButtonHints.Add(KeyboardButton.B, "PCB");
                KeyboardButtonHints.Add(KeyboardButton.C, "PCC");
                KeyboardButtonHints.Add(KeyboardButton.D, "PCD");
                KeyboardButtonHints.Add(KeyboardButton.E, "PCE");
                KeyboardButtonHints.Add(KeyboardButton.F, "PCF");
                KeyboardButtonHints.Add(KeyboardButton.G, "PCG");
                KeyboardButtonHints.Add(KeyboardButton.H, "PCH");
                KeyboardButtonHints.Add(KeyboardButton.I, "PCI");
                KeyboardButtonHints.Add(KeyboardButton.J, "PCJ");
                KeyboardButtonHints.Add(KeyboardButton.K, "PCK");
                KeyboardButtonHints.Add(KeyboardButton.L, "PCL");
                KeyboardButtonHints.Add(KeyboardButton.M, "PCM");
                KeyboardButtonHints.Add(KeyboardButton.N, "PCN");
                KeyboardButtonHints.Add(KeyboardButton.O, "PCO");
                KeyboardButtonHints.Add(KeyboardButton.P, "PCP");
                KeyboardButtonHints.Add(KeyboardButton.Q, "PCQ");
                KeyboardButtonHints.Add(KeyboardButton.R, "PCR");
                KeyboardButtonHints.Add(KeyboardButton.S, "PCS");
                KeyboardButtonHints.Add(KeyboardButton.T, "PCT");
                KeyboardButtonHints.Add(KeyboardButton.U, "PCU");
                KeyboardButtonHints.Add(KeyboardButton.V, "PCV");
                KeyboardButtonHints.Add(KeyboardButton.W, "PCW");
                KeyboardButtonHints.Add(KeyboardButton.X, "PCX");
                KeyboardButtonHints.Add(KeyboardButton.Y, "PCY");
                KeyboardButtonHints.Add(KeyboardButton.Z, "PCZ");
                KeyboardButtonHints.Add(KeyboardButton.D0, "PC0");
                KeyboardButtonHints.Add(KeyboardButton.D1, "PC1");
                KeyboardButtonHints.Add(KeyboardButton.D2, "PC2");
                KeyboardButtonHints.Add(KeyboardButton.D3, "PC3");
                KeyboardButtonHints.Add(KeyboardButton.D4, "PC4");
                KeyboardButtonHints.Add(KeyboardButton.D5, "PC5");
                KeyboardButtonHints.Add(KeyboardButton.D6, "PC6");
                KeyboardButtonHints.Add(KeyboardButton.D7, "PC7");
                KeyboardButtonHints.Add(KeyboardButton.D8, "PC8");
                KeyboardButtonHints.Add(KeyboardButton.D9, "PC9");

                keyBoardButtonsInitialized = true;
            }
            if (!mouseButtonsInitialized)
            {
                MouseButtonHints = new Dictionary<MouseButton, string>();
                mouseButtonsInitialized = true;
            }

            // Keyboard buttons are searched before mouse buttons, so a mapped key wins over any
            // mouse button; for a list of Space then W, Space has no entry and the result is PCW.
            foreach (KeyboardButton keyBoardButton in keyboardButtons)
            {
                if (KeyboardButtonHints.ContainsKey(keyBoardButton))
                {
                    return KeyboardButtonHints[keyBoardButton];
                }
            }
            foreach (MouseButton mouseButton in mouseButtons)
            {
                if (MouseButtonHints.ContainsKey(mouseButton))
                {
                    return MouseButtonHints[mouseButton];
                }
            }
            return "";
        }

        public static string GetTouchHintTextureName(GameInputAction inputAction)
        {
            return "";
        }
        #endregion
    }
}
