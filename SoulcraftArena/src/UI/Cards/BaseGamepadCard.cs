using Delta;
using Delta.UserInterface;
using Delta.Utilities.Helpers;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Scene;

namespace SoulcraftArena.UI.Cards
{
    /// <summary>
    /// A base card which provides support for selecting controls for gamepad input.
    /// </summary>
    public abstract class BaseGamepadCard : Panel
    {
        /// <summary>
        /// The gamepad switchable controls.
        /// Must be initialized in AssignReferences.
        /// </summary>
        protected BaseControl[] gamepadSwitchableControls = null;

        /// <summary>
        /// The delegate for the SelectionChanged event.
        /// </summary>
        /// <param name="control">the control being selected</param>
        public delegate void SelectionChangedDelegate(BaseControl control);

        /// <summary>
        /// Raised when the gamepad control selection has changed.
        /// </summary>
        public SelectionChangedDelegate SelectionChanged = null;

        /// <summary>
        /// The current control selection index.
        /// </summary>
        public int selectedControlIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseGamepadCard" /> class.
        /// </summary>
        protected BaseGamepadCard() : this(false)
        {
            // Nothing to do.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseGamepadCard" /> class.
        /// </summary>
        /// <param name="constructFromContent">If set to true the card will be constructed from content.</param>
        protected BaseGamepadCard(bool constructFromContent)
            : base(constructFromContent) { }

        /// <summary>
        /// Must run after gamepadSwitchableControls is assigned. If slot 0 is hidden, the selection
        /// moves to the next visible control.
        /// </summary>
        public void SelectFirstControl()
        {
            BaseControl control = gamepadSwitchableControls[0];
            if (control != null && control.Visible)
            {
                UpdateGamepadControl(0);
            }
            else
            {
                selectedControlIndex = 0;
                SelectNextControl();
            }
        }

        public void SelectNextControl()
        {
            // !!!important!!!
            // Until a better solution is implemented, a common api entry point is needed to prevent gamepad front end error(s)
            if (selectedControlIndex == -1)
            {
                Delta.Utilities.Helpers.Log.Warning("Call 'SelectFirstControl' before 'SelectNextControl'.");
                return;
            }

            int start = selectedControlIndex;
            // The modulo wraps forward. When no other control is visible, the loop stops back at
            // start and the current selection is kept.
            int next = (start + 1) % gamepadSwitchableControls.Length;
            while (next != start)
            {
                BaseControl control = gamepadSwitchableControls[next];
                if (control != null && control.Visible)
                {
                    break;
                }
                next = (next + 1) % gamepadSwitchableControls.Length;
            }

            // Update gamepad selection
            UpdateGamepadControl(next);
        }

        public void SelectPreviousControl()
        {
            // !!!important!!!
            // Until a better solution is implemented, a common api entry point is needed to prevent gamepad front end error(s)
            if (selectedControlIndex == -1)
            {
                Delta.Utilities.Helpers.Log.Warning("Call 'SelectFirstControl' before 'SelectPreviousControl'.");
                return;
            }

            int start = selectedControlIndex;
            // In C#, % keeps the sign of the dividend, so -1 % 5 is -1. Adding the length maps it
            // to 4.
            int prev = (start - 1) % gamepadSwitchableControls.Length;
            if (prev < 0)
            {
                prev += gamepadSwitchableControls.Length;
            }

            // paranoia check, however, prevents allocation crash
            if (prev < 0 || prev >= gamepadSwitchableControls.Length)
            {
                return;
            }

            while (prev != start)
            {
                BaseControl control = gamepadSwitchableControls[prev];
                if (control != null && control.Visible)
                {
                    break;
                }
                prev = (prev - 1) % gamepadSwitchableControls.Length;
                if (prev < 0)
                {
                    prev += gamepadSwitchableControls.Length;
                }
            }

            // Update gamepad selection
            UpdateGamepadControl(prev);
        }

        protected BaseControl GetSelectedControl()
        {
            // Indices and random outside allocation errors are caused by missing SelectFirstControl() call, which MUST be called for initialization!!!
            if (selectedControlIndex < 0 || selectedControlIndex >= gamepadSwitchableControls.Length)
            {
                Log.Warning("Can not activate a control. No control was selected.");
                return null;
            }

            BaseControl selectedControl = gamepadSwitchableControls[selectedControlIndex];
            if (selectedControl == null || !selectedControl.Visible)
            {
                Log.Warning("Can not activate selected control. It is null or not visible.");
                return null;
            }

            return selectedControl;
        }

        /// <summary>
        /// Updates the current gamepad control selection and notifies listeners.
        /// </summary>
        /// <param name="index">Selction index</param>
        protected void UpdateGamepadControl(int index)
        {
            if (index < 0 || index >= gamepadSwitchableControls.Length)
            {
                return;
            }

            selectedControlIndex = index;

            foreach(BaseControl control in gamepadSwitchableControls)
            {
                // Clearing Active on every control keeps exactly one highlighted. Every entry must
                // be non-null here.
                control.Active = false;
            }
            // Any listener to SelectionChanged runs only after the index and the Active flags are
            // updated.
            gamepadSwitchableControls[index].Active = true;

            // Notify listeners
            if (SelectionChanged != null)
            {
                SelectionChanged(gamepadSwitchableControls[index]);
            }
        }
        
        /// <summary>
        /// Method to be overwritten by a custom card when the A-Button is pressed.
        /// This method must be overwritten if anything shall happen. When A-Button is pressed.
        /// </summary>
        public virtual void ActivateSelectedControl()
        {
            // Nothing to do.
        }

        protected void OnControlClicked(BaseControl clickedControl)
        {
            for (int i = 0; i < gamepadSwitchableControls.Length; i++)
            {
                // Identical control instance found?
                if (gamepadSwitchableControls[i] == clickedControl)
                {
                    // Overwrite current control selection to not lose track of focus using the front end
                    UpdateGamepadControl(i);

                    // A click first moves the gamepad selection to the clicked control, so
                    // activation acts on that control and later navigation continues from it.
                    ActivateSelectedControl();
                    return;
                }
            }

            Log.Warning("Can not activate the clicked control. Is has to be visible and in the switchable control array.");
        }
    }
}
