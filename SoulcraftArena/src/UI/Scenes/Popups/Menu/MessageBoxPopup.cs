/*
 * Generic modal message box on the popup base. ShowMessageBox stores the title, text, button
 * layout and an optional result callback; Open then relabels and rewires the left and right slots
 * for that layout. Releasing a button reports a MessageResult through the callback. The right
 * button's OnBack link is removed, so a release reports a result without closing the box through
 * OnBack. The active input element list is saved on Open and put back on Close, because both are
 * cleared around the popup.
 */
using System.Collections.Generic;
using SoulcraftArena.UI.Scenes.Popups.Base;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.I18n;

namespace SoulcraftArena.UI.Scenes.Popups.Menu
{
    [UICache]
    public class MessageBoxPopup : BasePopupScene
    {
        /// <summary>
        /// Each layout puts the negative answer on slot 0 (left) and the positive one on slot 3
        /// (right); OK uses only the right slot.
        /// </summary>
        public enum MessageButton
        {
            OK,
            OKCancel,
            YesNo,
            RetryCancel
        }

        /// <summary>
        /// Invalid is the enum's default value; the click handlers below report only the other
        /// five.
        /// </summary>
        public enum MessageResult
        {
            Invalid,
            OK,
            Cancel,
            Yes,
            No,
            Retry
        }

        public delegate void MessageResultDelegate(MessageResult result);

        /// <summary>
        /// Replaced on every ShowMessageBox call; when null, clicks report to no one.
        /// </summary>
        internal MessageResultDelegate ResultDelegate;


        private Label messageBoxContentLabel;
        private List<BaseElement> activeElements;
        protected MessageButton messageButtons;

        public MessageBoxPopup() : this(false) { }
        /// <summary>
        /// Left and right start enabled; Open then adjusts Left for each layout.
        /// </summary>
        public MessageBoxPopup(bool constructFromContent) : base(constructFromContent, ButtonFlags.Right | ButtonFlags.Left)
        {
            contentName = "MessageBoxPopup";
            Layer = 1;
            // Turned off so a double-click can't dismiss the box without a button result.
            this.CloseOnDoubleClick = false;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // This is the same "HintLabel" child the base stores as DetailLabel.
            this.messageBoxContentLabel = GetChild<Label>("HintLabel", true);
        }

        internal void ShowMessageBox(string title, string message, MessageButton buttons)
        {
            ShowMessageBox(title, message, buttons, null);
        }

        /// <summary>
        /// Must be called before Open, because Open reads messageButtons to pick labels and
        /// handlers. Changing it while the box is open changes which handlers Close removes.
        /// </summary>
        internal void ShowMessageBox(string title, string message, MessageButton buttons, MessageResultDelegate resultDelegate)
        {
            if (HeaderLabel != null)
                HeaderLabel.Text = title;
            if (this.messageBoxContentLabel != null)
                this.messageBoxContentLabel.Text = message;

            this.ResultDelegate = resultDelegate;
            this.messageButtons = buttons;
        }

        public override void Open()
        {
            // Saves the current list and clears it while the box is open; it is restored in Close.
            this.activeElements = BaseElement.ActiveInputElements;
            BaseElement.ActiveInputElements = null;
            base.Open();
            // Detaches the base's right-button link to OnBack, so the right button only reports a
            // result.
            this.buttonBar[3].Released -= OnBack;
            switch (this.messageButtons)
            {
                case MessageButton.OK:
                    // base.Open has already set visibility from the flags, so the left button is
                    // also hidden directly here. The cleared flag keeps later HasButton checks
                    // consistent.
                    this.DisableButton(ButtonFlags.Left);
                    this.buttonBar[0].Visible = false;
                    this.buttonBar[3].ButtonLabel.Text = Localization.Get("button_ok");
                    this.buttonBar[3].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Continue;
                    this.buttonBar[3].Released += OnOKClicked;
                    break;
                case MessageButton.OKCancel:
                    // Re-enables Left, which an earlier OK layout may have cleared.
                    this.EnableButton(ButtonFlags.Left);
                    this.buttonBar[0].Visible = true;
                    this.buttonBar[0].ButtonLabel.Text = Localization.Get("button_cancel");
                    this.buttonBar[0].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Close;
                    this.buttonBar[0].Released += OnCancelClicked;
                    this.buttonBar[3].Visible = true;
                    this.buttonBar[3].ButtonLabel.Text = Localization.Get("button_ok");
                    this.buttonBar[3].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Continue;
                    this.buttonBar[3].Released += OnOKClicked;
                    break;
                case MessageButton.RetryCancel:
                    this.EnableButton(ButtonFlags.Left);
                    this.buttonBar[0].Visible = true;
                    this.buttonBar[0].ButtonLabel.Text = Localization.Get("button_cancel");
                    this.buttonBar[0].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Close;
                    this.buttonBar[0].Released += OnCancelClicked;
                    this.buttonBar[3].Visible = true;
                    this.buttonBar[3].ButtonLabel.Text = Localization.Get("button_retry");
                    this.buttonBar[3].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Continue;
                    this.buttonBar[3].Released += OnRetryClicked;
                    break;
                case MessageButton.YesNo:
                    this.EnableButton(ButtonFlags.Left);
                    this.buttonBar[0].Visible = true;
                    this.buttonBar[0].ButtonLabel.Text = Localization.Get("button_no");
                    this.buttonBar[0].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Delete;
                    this.buttonBar[0].Released += OnNoClicked;
                    this.buttonBar[3].Visible = true;
                    this.buttonBar[3].ButtonLabel.Text = Localization.Get("button_yes");
                    this.buttonBar[3].ActionState = SoulcraftArena.UI.Buttons.ActionButtonState.Continue;
                    this.buttonBar[3].Released += OnYesClicked;
                    break;
            }
            // base.Open refreshed the gamepad context before this switch changed visibility and
            // handlers, so it is refreshed again.
            if (rootScene != null && rootScene.GamepadInputHandler != null)
                rootScene.GamepadInputHandler.UpdateGamepadButtonContext();
        }

        public override void Close()
        {
            base.Close();
            // Restored only after base.Close, because base.Close sets the list to null.
            BaseElement.ActiveInputElements = this.activeElements;
            this.activeElements = null;
            // Removes the handlers matching the current layout; base.Close has already called
            // RemoveAllEventHandlers on each button.
            switch (this.messageButtons)
            {
                case MessageButton.OK:
                    this.buttonBar[3].Released -= OnOKClicked;
                    break;
                case MessageButton.OKCancel:
                    this.buttonBar[0].Released -= OnCancelClicked;
                    this.buttonBar[3].Released -= OnOKClicked;
                    break;
                case MessageButton.RetryCancel:
                    this.buttonBar[0].Released -= OnCancelClicked;
                    this.buttonBar[3].Released -= OnRetryClicked;
                    break;
                case MessageButton.YesNo:
                    this.buttonBar[0].Released -= OnNoClicked;
                    this.buttonBar[3].Released -= OnYesClicked;
                    break;
            }
            rootScene.GamepadInputHandler.ClearGamepadButtonContext();
        }

        /// <summary>
        /// Without a callback the result is dropped.
        /// </summary>
        private void SetMessageBoxResult(MessageResult result)
        {
            if (this.ResultDelegate != null)
                this.ResultDelegate(result);
        }

        private void OnOKClicked(BaseElement sender)
        {
            this.SetMessageBoxResult(MessageResult.OK);
        }

        private void OnCancelClicked(BaseElement sender)
        {
            this.SetMessageBoxResult(MessageResult.Cancel);
        }

        /// <summary>
        /// Virtual so subclasses can react to Yes, No or Retry; an override that skips the base
        /// call no longer reports the result.
        /// </summary>
        protected virtual void OnYesClicked(BaseElement sender)
        {
            this.SetMessageBoxResult(MessageResult.Yes);
        }

        protected virtual void OnNoClicked(BaseElement sender)
        {
            this.SetMessageBoxResult(MessageResult.No);
        }

        protected virtual void OnRetryClicked(BaseElement sender)
        {
            this.SetMessageBoxResult(MessageResult.Retry);
        }
    }
}
