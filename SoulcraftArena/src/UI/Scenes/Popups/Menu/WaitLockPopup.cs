/*
 * Overlay that shows a centered 100 by 100 panel with the "Saving" material and relabels its right
 * button as cancel. Releasing that button calls the root scene's DeactivateWaitLock.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Popups.Menu
{
    [UICache]
    public class WaitLockPopup : OverlayPopup
    {
        private const string WaitLockPanelName = "WaitLockImagePanel";

        private Panel waitLockPanel;

        public WaitLockPopup() : this(false)
        {
        }

        public WaitLockPopup(bool constructFromContent) : base(constructFromContent)
        {
            // The panel is built only when constructing from content; otherwise waitLockPanel
            // stays null.
            if (constructFromContent)
            {
                waitLockPanel = new Panel { Identifier = WaitLockPanelName };
                waitLockPanel.HorizontalAlignment = HorizontalAlignmentType.Center;
                waitLockPanel.VerticalAlignment = VerticalAlignmentType.Center;
                waitLockPanel.PixelSize = new Size(100, 100);
                waitLockPanel.DefaultMaterial.Name = "Saving";
            }
        }

        public override void Open()
        {
            base.Open();
            // Also runs for Open(flags), which calls this override; the right button shows only if
            // the flags include it.
            this.rightButton.ButtonLabel.Text = Localization.Get("button_cancel");
        }

        protected override void OnRightButtonClicked(BaseControl sender)
        {
            base.OnRightButtonClicked(sender);
            Program.RootScene.DeactivateWaitLock();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // The panel is added only if no child with its name exists, so assigning references
            // again doesn't add a second panel.
            if (GetChild<Panel>(WaitLockPanelName) == null)
                Add(waitLockPanel);
        }
    }
}
