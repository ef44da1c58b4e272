/*
 * Base for modal popup scenes that share a four-slot button bar, a headline and a hint label.
 * AssignReferences must run first. It fills buttonBar with the four named buttons in a fixed order
 * (left, center-left, center-right, right) and hides the popup outside the editor. Open wires
 * press feedback and hook-manager registration onto each present button, shows each button
 * according to the ButtonFlags bits, and ties the right button to OnBack; Close strips those
 * handlers and registrations again. Subclasses set pageUpdated so the next UpdateControl refreshes
 * the gamepad context and raises the PopupUpdated hook once.
 */
using System;
using System.Collections.Generic;
using Delta.Engine.Datatypes;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Graphics.Elements;
using Delta.UserInterface.Hooks;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Scenes;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Hooks;
using SoulcraftArena.UI.Scenes.Pages;
using Delta.Engine;

namespace SoulcraftArena.UI.Scenes.Popups.Base
{
    [HideFromEditor]
    public class BasePopupScene : BaseScene
    {
        /// <summary>
        /// Bit values, one per buttonBar slot in the same order, so they combine with | into a set;
        /// None is the empty set.
        /// </summary>
        public enum ButtonFlags
        {
            None = 0,
            Left = 1,
            LeftCenter = 2,
            RightCenter = 4,
            Right = 8,
        }

        /// <summary>
        /// Indexed 0 to 3 after AssignReferences; a slot holds null when its named child is absent,
        /// which is why every use checks its slot first.
        /// </summary>
        public List<ActionButton> buttonBar;
        public Label HeaderLabel;
        public Label DetailLabel;
        public BasePage OwnerPage;
        /// <summary>
        /// Both delegates receive this popup: OpenDelegate runs near the end of Open after the
        /// PopupOpened hook, and CloseDelegate is the last step of Close.
        /// </summary>
        public BasePopupDelegate OpenDelegate;
        public BasePopupDelegate CloseDelegate;
        public bool CloseOnDoubleClick;
        /// <summary>
        /// Set of buttons that Open shows; changed through EnableButton and DisableButton and read
        /// through HasButton.
        /// </summary>
        private ButtonFlags buttonFlags;
        /// <summary>
        /// Set by subclasses; UpdateControl consumes it once and clears it.
        /// </summary>
        protected bool pageUpdated;

        /// <summary>
        /// Setter only, and it does nothing while HeaderLabel is unassigned, so text set before
        /// AssignReferences is lost.
        /// </summary>
        public string HeaderText
        {
            set
            {
                if (this.HeaderLabel != null)
                    this.HeaderLabel.Text = value;
            }
        }

        public string DetailText
        {
            set
            {
                if (this.DetailLabel != null)
                    this.DetailLabel.Text = value;
            }
        }

        public BasePopupScene ParentPopup { get; set; }

        /// <summary>
        /// Reads Program.RootScene on every access instead of holding its own reference.
        /// </summary>
        protected RootScene rootScene
        {
            get { return Program.RootScene; }
        }

        /// <summary>
        /// Defaults to showing only the right (back) button, without constructing from content.
        /// </summary>
        public BasePopupScene() : this(false, ButtonFlags.Right)
        {
        }

        public BasePopupScene(bool constructFromContent) : this(constructFromContent, ButtonFlags.Right)
        {
        }

        public BasePopupScene(bool constructFromContent, ButtonFlags setButtonFlags)
            : base(constructFromContent)
        {
            this.buttonFlags = setButtonFlags;
            this.buttonBar = new List<ActionButton>();
            this.pageUpdated = false;
            // Double-click closes the popup by default; MessageBoxPopup turns this off.
            this.CloseOnDoubleClick = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // The order of these four calls fixes the slot indices the rest of the class relies
            // on; calling AssignReferences again would append four more entries after them.
            this.buttonBar.Add(GetChild<ActionButton>("ButtonLeft", true));
            this.buttonBar.Add(GetChild<ActionButton>("ButtonCenterLeft", true));
            this.buttonBar.Add(GetChild<ActionButton>("ButtonCenterRight", true));
            this.buttonBar.Add(GetChild<ActionButton>("ButtonRight", true));

            this.HeaderLabel = GetChild<Label>("Headline", true);
            // Both labels are made non-interactive so they take no input themselves.
            if (this.HeaderLabel != null)
                this.HeaderLabel.HandleInput = false;
            this.DetailLabel = GetChild<Label>("HintLabel", true);
            if (this.DetailLabel != null)
                this.DetailLabel.HandleInput = false;

            Panel details = GetChild<Panel>("Details", true);
            if (details != null)
                details.Visible = false;

            // Hidden at run time until Open makes it visible, but kept visible in the editor.
            this.Visible = IsInEditor;

            if (this.buttonBar[0] != null)
                this.buttonBar[0].SoundName = "itemshop";
            if (this.buttonBar[1] != null)
                this.buttonBar[1].SoundName = "itemshop";
            if (this.buttonBar[2] != null)
                this.buttonBar[2].SoundName = "itemshop";
            if (this.buttonBar[3] != null)
                this.buttonBar[3].SoundName = "itemshop";
        }

        protected override void UpdateControl()
        {
            // The flag is cleared before the work, so one set produces exactly one refresh and one
            // hook event.
            if (this.pageUpdated)
            {
                this.pageUpdated = false;

                if (Program.RootScene != null)
                    Program.RootScene.GamepadInputHandler.UpdateGamepadButtonContext();

                BaseElement.HookManager.ProcessEvent(HookEventTypes.PopupUpdated, this as BaseControl);
            }

            base.UpdateControl();
        }

        protected override void OnDoubleClicked()
        {
            if (CloseOnDoubleClick)
                OnBack(this);
            
            base.OnDoubleClicked();
        }

        /// <summary>
        /// Asks the root scene to close a popup when one is open, then reopens ParentPopup if set,
        /// so a nested popup steps back to the one that opened it.
        /// </summary>
        public virtual void OnBack(BaseControl sender)
        {
            if (rootScene.IsAnyPopupOpen())
                rootScene.ClosePopupScene();

            if (this.ParentPopup != null)
                rootScene.OpenPopupScene(this.ParentPopup);
        }

        public override void Open()
        {
            base.Open();

            this.Visible = true;

            if (this.buttonBar[0] != null)
            {
                // Pressed and Released only scale the button for feedback; Close removes them with
                // RemoveAllEventHandlers, so repeated opens don't stack them.
                this.buttonBar[0].Pressed += OnButtonPressed;
                this.buttonBar[0].Released += OnButtonReleased;

                // Visibility is recomputed from the flags on each Open, so EnableButton or
                // DisableButton only takes effect on the next Open.
                this.buttonBar[0].Visible = this.HasButton(ButtonFlags.Left);

                BaseElement.HookManager.RegisterElement(UIElementIdentifier.PopupButton1, this.buttonBar[0]);
            }

            if (this.buttonBar[1] != null)
            {
                this.buttonBar[1].Pressed += OnButtonPressed;
                this.buttonBar[1].Released += OnButtonReleased;

                this.buttonBar[1].Visible = this.HasButton(ButtonFlags.LeftCenter);

                BaseElement.HookManager.RegisterElement(UIElementIdentifier.PopupButton2, this.buttonBar[1]);
            }

            if (this.buttonBar[2] != null)
            {
                this.buttonBar[2].Pressed += OnButtonPressed;
                this.buttonBar[2].Released += OnButtonReleased;

                this.buttonBar[2].Visible = this.HasButton(ButtonFlags.RightCenter);

                BaseElement.HookManager.RegisterElement(UIElementIdentifier.PopupButton3, this.buttonBar[2]);
            }

            if (this.buttonBar[3] != null)
            {
                this.buttonBar[3].Pressed += OnButtonPressed;
                this.buttonBar[3].Released += OnButtonReleased;
                // Only the right slot closes the popup on release, through OnBack after the scale
                // handler.
                this.buttonBar[3].Released += OnBack;

                this.buttonBar[3].Visible = this.HasButton(ButtonFlags.Right);

                BaseElement.HookManager.RegisterElement(UIElementIdentifier.PopupButton4, this.buttonBar[3]);
            }

            BaseElement.HookManager.ProcessEvent(HookEventTypes.PopupOpened, this as BaseControl);

            if (this.OpenDelegate != null)
                this.OpenDelegate(this);

            if (Program.RootScene != null)
                Program.RootScene.GamepadInputHandler.UpdateGamepadButtonContext();
        }

        public override void Close()
        {
            // Hidden before base.Close runs.
            this.Visible = false;

            base.Close();

            if (this.buttonBar[0] != null)
            {
                // Drops every handler on the button, including OnBack and any a subclass attached,
                // not only the ones Open added.
                this.buttonBar[0].RemoveAllEventHandlers();
                BaseElement.HookManager.UnregisterElement(this.buttonBar[0]);
            }

            if (this.buttonBar[1] != null)
            {
                this.buttonBar[1].RemoveAllEventHandlers();
                BaseElement.HookManager.UnregisterElement(this.buttonBar[1]);
            }

            if (this.buttonBar[2] != null)
            {
                this.buttonBar[2].RemoveAllEventHandlers();
                BaseElement.HookManager.UnregisterElement(this.buttonBar[2]);
            }

            if (this.buttonBar[3] != null)
            {
                this.buttonBar[3].RemoveAllEventHandlers();
                BaseElement.HookManager.UnregisterElement(this.buttonBar[3]);
            }

            // Clears the active input element list; a subclass that needs it afterwards must save
            // it before Open and restore it after base.Close, as MessageBoxPopup does.
            BaseElement.ActiveInputElements = null;

            if (this.CloseDelegate != null)
                this.CloseDelegate(this);
        }

        protected void OnButtonPressed(BaseControl sender)
        {
            // The pressed button shrinks to 95% size; OnButtonReleased restores full size.
            sender.Scale = 0.95f;
        }

        protected void OnButtonReleased(BaseControl sender)
        {
            sender.Scale = 1.0f;
        }

        /// <summary>
        /// True when every bit of flag is set. With flags Left | Right (1 | 8 = 9),
        /// HasButton(Right) gives 9 &amp; 8 = 8, which is true, and HasButton(LeftCenter) gives 9
        /// &amp; 2 = 0, which is false. HasButton(None) is always true because 0 &amp; x is 0.
        /// </summary>
        public bool HasButton(ButtonFlags flag)
        {
            return (this.buttonFlags & flag) == flag;
        }

        public void DisableButton(ButtonFlags flag)
        {
            // Clears the bits of flag: 9 & ~1 leaves 8, so only Right remains.
            this.buttonFlags &= ~flag;
        }

        public void EnableButton(ButtonFlags flag)
        {
            this.buttonFlags |= flag;
        }

        /// <summary>
        /// Empty hooks for subclasses that page through cards; the base popup does nothing here.
        /// </summary>
        public virtual void SelectNextCard()
        {

        }

        public virtual void SelectPrevCard()
        {

        }

        public virtual void RegisterGamepadHandlers()
        {
            // Slots 0, 1 and 3 map to gamepad mapping indices 0, 1 and 2; the center-right slot 2
            // gets no gamepad binding here.
            SetGamepadHandler(0, 0);
            SetGamepadHandler(1, 1);
            SetGamepadHandler(3, 2);
        }

        private void SetGamepadHandler(int buttonBarIdx, int buttonIndex)
        {
            // A button is bound only if it is present, visible and enabled. When a highlight list
            // exists, it must also be on that list; a null HighlightElements means no restriction.
            if (this.buttonBar[buttonBarIdx] != null && this.buttonBar[buttonBarIdx].Visible && this.buttonBar[buttonBarIdx].Enable)
            {
                if (BaseElement.HighlightElements == null || BaseElement.HighlightElements.Contains(this.buttonBar[buttonBarIdx]))
                {
                    // The same index picks both the gamepad input and the button prompt material,
                    // which keeps the two in step.
                    CommandManager.Instance.GamePadControlMapping.Add(UIGamepadHandler.UIGamePadMapping[buttonIndex], this.buttonBar[buttonBarIdx]);
                    BaseElement.InputNotificationElements.Add(this.buttonBar[buttonBarIdx], UIGamepadHandler.ActionButtonMaterials[buttonIndex]);
                }
            }
        }
    }
}
