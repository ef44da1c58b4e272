/*
 * Keeps one shared table of which keyboard keys, mouse buttons and gamepad buttons trigger each
 * game action. Setup fills three per-device dictionaries through Add. Add also registers every
 * button with Input under the action's int value: for the press, and for held actions also while
 * down. The Get...Buttons methods read the dictionaries back for hints. For an action without
 * buttons of that device they return an empty list. Setup must run before the lookups return
 * anything.
 */
using System.Collections.Generic;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// The game's map from actions to keyboard keys, mouse buttons and gamepad buttons. Setup binds
    /// them in the input system; the hint lookups read them back.
    /// </summary>
    public class InputMap
    {
        /// <summary>
        /// Created on the first access of Instance and shared from then on.
        /// </summary>
        private static InputMap instance;

        private readonly Dictionary<GameInputAction, List<KeyboardButton>> keyboardButtons = new Dictionary<GameInputAction, List<KeyboardButton>>();
        private readonly Dictionary<GameInputAction, List<MouseButton>> mouseButtons = new Dictionary<GameInputAction, List<MouseButton>>();
        private readonly Dictionary<GameInputAction, List<GamePadButton>> gamepadButtons = new Dictionary<GameInputAction, List<GamePadButton>>();

        public static InputMap Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InputMap();
                }
                return instance;
            }
        }

        /// <summary>
        /// Binds the default buttons once. Skills and Move fire while held (the HUD casts on the
        /// first frame itself); panels and toggles fire on the press only.
        /// </summary>
        public void Setup()
        {
            // A filled keyboard map means Setup already ran. Binding again would register every
            // button with Input a second time and double the stored lists.
            if (keyboardButtons.Count > 0)
            {
                return;
            }

            // Each call lists the action, whether it also fires while held, and then its buttons.
            // For example, FirstSkill maps to Q and gamepad A, and both are registered for Pressed
            // and Down.
            Add(GameInputAction.FirstSkill, true, KeyboardButton.Q, GamePadButton.A);
            Add(GameInputAction.SecondSkill, true, KeyboardButton.W, GamePadButton.X);
            Add(GameInputAction.ThirdSkill, true, KeyboardButton.E, GamePadButton.Y);
            Add(GameInputAction.FourthSkill, true, KeyboardButton.R, GamePadButton.B);
            Add(GameInputAction.TitanSkill, true, KeyboardButton.T, GamePadButton.RightShoulder);
            Add(GameInputAction.Recall, true, KeyboardButton.B, GamePadButton.LeftShoulder);
            Add(GameInputAction.HeroInfo, false, KeyboardButton.C, GamePadButton.LeftTrigger);
            Add(GameInputAction.ItemShop, false, KeyboardButton.P, GamePadButton.RightTrigger);
            Add(GameInputAction.GameStats, false, KeyboardButton.Tab, GamePadButton.Back);
            // EmoticonsPanel has no gamepad button, and the MenuPad actions below have only
            // gamepad buttons, so their other lookups give empty lists.
            Add(GameInputAction.EmoticonsPanel, false, KeyboardButton.Enter);
            Add(GameInputAction.Menu, false, KeyboardButton.Escape, GamePadButton.Start);
            Add(GameInputAction.MenuPadUp, false, GamePadButton.DPadUp);
            Add(GameInputAction.MenuPadDown, false, GamePadButton.DPadDown);
            Add(GameInputAction.MenuPadLeft, false, GamePadButton.DPadLeft);
            Add(GameInputAction.MenuPadRight, false, GamePadButton.DPadRight);
            Add(GameInputAction.Move, true, MouseButton.RightButton);
            Add(GameInputAction.MouseToggleMove, false, MouseButton.MiddleButton);
        }

        public List<KeyboardButton> GetKeyboardButtons(GameInputAction action)
        {
            return Get(keyboardButtons, action);
        }

        public List<MouseButton> GetMouseButtons(GameInputAction action)
        {
            return Get(mouseButtons, action);
        }

        public List<GamePadButton> GetGamepadButtons(GameInputAction action)
        {
            return Get(gamepadButtons, action);
        }

        private static List<T> Get<T>(Dictionary<GameInputAction, List<T>> map, GameInputAction action)
        {
            List<T> buttons;
            // An unmapped action gets a fresh empty list. A mapped action returns the stored list
            // itself, so adding to that list changes the map.
            return map.TryGetValue(action, out buttons) ? buttons : new List<T>();
        }

        private void Add(GameInputAction action, bool whileHeld, params object[] buttons)
        {
            foreach (object button in buttons)
            {
                // Buttons arrive boxed as object, and their runtime type picks the dictionary.
                // Anything that is neither a keyboard nor a mouse button is taken as a gamepad
                // button.
                if (button is KeyboardButton)
                {
                    Remember(keyboardButtons, action, (KeyboardButton)button);
                }
                else if (button is MouseButton)
                {
                    Remember(mouseButtons, action, (MouseButton)button);
                }
                else
                {
                    Remember(gamepadButtons, action, (GamePadButton)button);
                }
                // Input receives the action and the button as plain ints, so each button goes to
                // Input as its enum number.
                Input.AddButton((int)action, (int)button, InputState.Pressed);
                if (whileHeld)
                {
                    Input.AddButton((int)action, (int)button, InputState.Down);
                }
            }
        }

        /// <summary>
        /// Creates the action's list on first use and then appends to it, so buttons keep the order
        /// they were given in Setup.
        /// </summary>
        private static void Remember<T>(Dictionary<GameInputAction, List<T>> map, GameInputAction action, T button)
        {
            if (!map.ContainsKey(action))
            {
                map.Add(action, new List<T>());
            }
            map[action].Add(button);
        }
    }
}
