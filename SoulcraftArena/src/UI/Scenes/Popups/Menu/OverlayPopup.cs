/*
 * Abstract base for overlay scenes with three action buttons found by name: left, left-middle and
 * right. Each Open resets all three to hidden, disabled and with no action state, then hooks their
 * Released events to virtual handlers that subclasses override. Open with flags then shows the
 * chosen buttons. Close drops all handlers before the base closes the scene. AssignReferences must
 * run before any Open, because the button fields are used without null checks.
 */
using Delta.Engine.Interfaces;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scenes;

namespace SoulcraftArena.UI.Scenes.Popups.Menu
{
    public abstract class OverlayPopup : BaseScene
    {
        protected SoulcraftArena.UI.Buttons.ActionButton leftButton;
        protected SoulcraftArena.UI.Buttons.ActionButton middleButton;
        protected SoulcraftArena.UI.Buttons.ActionButton rightButton;

        public OverlayPopup() : this(false)
        {
        }

        public OverlayPopup(bool constructFromContent) : base(constructFromContent)
        {
            contentName = "OverlayScene";
            HandleInput = true;
            IgnoreInput = false;
        }

        public void Open(ButtonFlags buttonFlags)
        {
            Open();
            // When All is set, the per-button checks are skipped and all three buttons show.
            bool allButton = (buttonFlags & ButtonFlags.All) == ButtonFlags.All;
            this.leftButton.Visible = allButton
                                      || (buttonFlags & ButtonFlags.Left) == ButtonFlags.Left;
            // Every button is enabled here, including hidden ones.
            this.leftButton.Enable = true;

            this.middleButton.Visible = allButton
                                        || (buttonFlags & ButtonFlags.LeftMiddle) == ButtonFlags.LeftMiddle;
            this.middleButton.Enable = true;

            this.rightButton.Visible = allButton
                                       || (buttonFlags & ButtonFlags.Right) == ButtonFlags.Right;
            this.rightButton.Enable = true;
        }

        /// <summary>
        /// Called directly and also from Open(flags); called alone, it leaves all three buttons
        /// hidden and disabled.
        /// </summary>
        public override void Open()
        {
            base.Open();
            // Clearing handlers first keeps repeated opens from attaching the handlers below more
            // than once.
            this.leftButton.RemoveAllEventHandlers();
            this.leftButton.ActionState = Buttons.ActionButtonState.None;
            this.leftButton.Visible = false;
            this.leftButton.Enable = false;

            this.middleButton.RemoveAllEventHandlers();
            this.middleButton.ActionState = Buttons.ActionButtonState.None;
            this.middleButton.Visible = false;
            this.middleButton.Enable = false;

            this.rightButton.RemoveAllEventHandlers();
            this.rightButton.ActionState = Buttons.ActionButtonState.None;
            this.rightButton.Visible = false;
            this.rightButton.Enable = false;

            this.leftButton.Released += OnLeftButtonClicked;
            this.middleButton.Released += OnMiddleButtonClicked;
            this.rightButton.Released += OnRightButtonClicked;
        }

        public override void Close()
        {
            this.leftButton.RemoveAllEventHandlers();
            this.middleButton.RemoveAllEventHandlers();
            this.rightButton.RemoveAllEventHandlers();

            base.Close();
        }

        /// <summary>
        /// Empty by default; subclasses override these to act on a release.
        /// </summary>
        protected virtual void OnLeftButtonClicked(BaseControl sender)
        {
        }

        protected virtual void OnMiddleButtonClicked(BaseControl sender)
        {
        }

        protected virtual void OnRightButtonClicked(BaseControl sender)
        {
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            this.leftButton = GetChild<Buttons.ActionButton>("LeftButton", true);
            this.middleButton = GetChild<Buttons.ActionButton>("LeftMiddleButton", true);
            this.rightButton = GetChild<Buttons.ActionButton>("RightButton", true);
        }
    }
}
