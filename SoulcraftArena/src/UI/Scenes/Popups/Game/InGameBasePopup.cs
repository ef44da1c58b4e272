/*
 * Defines a base popup that adds character stat panel lookups, per-tick stat updates and gamepad
 * input drawing on top of the shared popup behaviour. After the base references are assigned, it
 * finds the character panel and its name, experience, soul and gold children. Each tick advances
 * the popup's own stat package manager after the base tick. Drawing renders the root scene's
 * gamepad input handler after the popup itself while it is visible.
 */
using Delta;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Scenes.Popups.Base;

namespace SoulcraftArena.UI.Scenes.Popups.Game
{
	/// <summary>
	/// Handle player stats and other common in-game popup information and controls
	/// </summary>
	public class InGameBasePopup : BasePopupScene
	{
		protected Label popupHeader;
		protected Label popupDescription;

        // Character Stats
        protected Panel characterPanel;
        protected Label characterNameLabel;
        protected Panel characterExperiencePanel;
        protected Panel characterSoulPanel;
        protected Panel characterGoldPanel;
		
		PlayerStatPackageManager statPackageManager;

        /// <summary>
        /// Defaults to passing false for constructFromContent and enabling both the left and right
        /// buttons.
        /// </summary>
        public InGameBasePopup() : this(false, ButtonFlags.Left | ButtonFlags.Right)
        {
        }

        public InGameBasePopup(bool constructFromContent, ButtonFlags setButtonFlags) : base(constructFromContent, setButtonFlags)
        {
			// Each popup instance creates and owns its own manager, so stat ticking is not shared
			// between popups.
			statPackageManager = new PlayerStatPackageManager();
        }

        public override void AssignReferences()
		{
			// The base references are assigned first, before the character panel lookup runs.
			base.AssignReferences();

            // character stat panel elements
            characterPanel = GetChild<Panel>("CharacterPanel");
            // Without a CharacterPanel child, the four character fields stay null, so subclasses
            // must null-check them before use.
            if (characterPanel != null)
            {
                characterNameLabel = characterPanel.GetChild<Label>("CharacterName", true);
                characterExperiencePanel = characterPanel.GetChild<Panel>("XPPanel", true);
                characterSoulPanel = characterPanel.GetChild<Panel>("SoulPanel", true);
                characterGoldPanel = characterPanel.GetChild<Panel>("GoldPanel", true);
            }
        }

        protected override void Tick()
        {
            base.Tick();

            statPackageManager.Tick();
        }

        public override void Draw()
        {
            base.Draw();

            // Skips the gamepad draw while hidden or before a root scene exists, which avoids a
            // null dereference.
            if (Visible && Program.RootScene != null)
            {
                Program.RootScene.GamepadInputHandler.Draw();
            }
        }
    }
}
