/*
 * Desktop HUD layout that fills the HudPc content with six skill buttons, a minimap and keyboard
 * hint icons, and binds the buttons to game input actions. The constructor creates the button
 * panels, and InitializeCustomElements loads each one into its named slot panel. AssignReferences
 * looks up the minimap and the hint panels by name. Apply then wires a player's skills, input
 * bindings and hint textures, and it reads the panels found by AssignReferences, so it has to run
 * after that lookup. On every update UpdateControl shows each hint icon only while its button is
 * visible and scales it to the UI scale.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Base;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.Entities.Units;
using Delta.Rendering;
using Delta.OrbitCamera;
using Delta.Utilities;
using Delta.InputSystem;
using SoulcraftArena.Engine;
using Delta.UserInterface.Base.TextEditor;
using Delta.UserInterface.Layouts;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.UI.InGame.UILayout
{
    [HideFromEditor]
    public class DesktopLayout : HudLayout
    {

        /// <summary>
        /// Built in the constructor and placed into the loaded layout by InitializeCustomElements;
        /// Apply later gives it the recall skill.
        /// </summary>
        private SkillButtonPanel teleportButtonPanel = null;
        private MinimapPanel minimapPanel;
        private SkillButtonPanel skillAButtonPanel;
        private SkillButtonPanel skillBButtonPanel;
        private SkillButtonPanel skillCButtonPanel;
        private SkillButtonPanel skillDButtonPanel;
        private SkillButtonPanel titanSkillButtonPanel;

        /// <summary>
        /// Container of all the per-action key icons; SetSpecialVisibility shows or hides it as a
        /// whole.
        /// </summary>
        private Panel keyboardHintsPanel;

        /// <summary>
        /// Each hint panel is paired with the button panel for the same action and copies that
        /// button's visibility in UpdateControl.
        /// </summary>
        private Panel teleportControlHintPanel;
        private Panel skillAControlHintPanel;
        private Panel skillBControlHintPanel;
        private Panel skillCControlHintPanel;
        private Panel skillDControlHintPanel;
        private Panel titanSkillControlHintPanel;

        public DesktopLayout(Hud setHud)
            : base(true, setHud)
        {
            Identifier = "DesktopLayout";
            
            // Selects the desktop HUD content, where PhoneLayout uses HudMobile.
            this.contentName = "HudPc";
            teleportButtonPanel = new SkillButtonPanel(true);
            titanSkillButtonPanel = new SkillButtonPanel(true);
            skillAButtonPanel = new SkillButtonPanel(true);
            skillBButtonPanel = new SkillButtonPanel(true);
            skillCButtonPanel = new SkillButtonPanel(true);
            skillDButtonPanel = new SkillButtonPanel(true);
        }

        public override void Apply(SoulcraftArena.Entities.Units.Player.BasePlayer player)
        {
            base.Apply(player);
            
            minimapPanel.Apply(player);

            // Skill slots are fixed by index: 0 to 3 are the four regular skills, 4 the titan
            // skill and 5 the recall teleport, so the player's skill list needs at least six
            // entries.
            skillAButtonPanel.Apply(player, player.SkillSystem.Skills[0]);
            skillBButtonPanel.Apply(player, player.SkillSystem.Skills[1]);
            skillCButtonPanel.Apply(player, player.SkillSystem.Skills[2]);
            skillDButtonPanel.Apply(player, player.SkillSystem.Skills[3]);
            titanSkillButtonPanel.Apply(player, player.SkillSystem.Skills[4]);
            teleportButtonPanel.Apply(player, player.SkillSystem.Skills[5]);

            // Attaches each game input action to the button panel that shows the matching skill,
            // using the same slot pairing as above.
            Input.AttachToButton((int)GameInputAction.Recall, teleportButtonPanel);
            Input.AttachToButton((int)GameInputAction.FirstSkill, skillAButtonPanel);
            Input.AttachToButton((int)GameInputAction.SecondSkill, skillBButtonPanel);
            Input.AttachToButton((int)GameInputAction.ThirdSkill, skillCButtonPanel);
            Input.AttachToButton((int)GameInputAction.TitanSkill, titanSkillButtonPanel);
            Input.AttachToButton((int)GameInputAction.FourthSkill, skillDButtonPanel);

            // Desktop shows the info panel's control hints, which PhoneLayout hides. Each hint's
            // material name is set to the texture InputHelper returns for the matching action.
            var newInfoPanel = infoPanel as InfoPanel;
            if (infoPanel != null)
            {
                newInfoPanel.ControlHintsPanel.Visible = true;

                if (newInfoPanel.ItemsHintPanel != null)
                {
                    newInfoPanel.ItemsHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.ItemShop);
                }
                if (newInfoPanel.StatsHintPanel != null)
                {
                    newInfoPanel.StatsHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.GameStats);
                }
                if (newInfoPanel.OptionsHintPanel != null)
                {
                    newInfoPanel.OptionsHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.Menu);
                }
                if (newInfoPanel.EmotesHintPanel != null)
                {
                    newInfoPanel.EmotesHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.EmoticonsPanel);
                }
                if (newInfoPanel.SkillsHintPanel != null)
                {
                    newInfoPanel.SkillsHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.HeroInfo);
                }
            }

            // The layout's own key icons get the texture for the same action their button is bound
            // to above.
            skillAControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.FirstSkill);
            skillBControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.SecondSkill);
            skillCControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.ThirdSkill);
            skillDControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.FourthSkill);
            teleportControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.Recall);
            titanSkillControlHintPanel.DefaultMaterial.Name = InputHelper.GetKeyboardMouseHintTextureName(GameInputAction.TitanSkill);
        }

        public override void InitializeCustomElements()
        {
            Panel portPanel = GetChild<Panel>("PortButtonPanel");
            // The same three steps repeat for every slot: find the placeholder panel by name,
            // clear its material name, then load the button panel into it under the given element
            // name.
            portPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(portPanel, teleportButtonPanel, "TeleportHomeButton");

            Panel titanPanel = GetChild<Panel>("TitanButtonPanel");
            titanPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(titanPanel, titanSkillButtonPanel, "TitanButton");

            Panel skillAPanel = GetChild<Panel>("SkillAButtonPanel");
            skillAPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillAPanel, skillAButtonPanel, "FirstSkillButton");

            Panel skillBPanel = GetChild<Panel>("SkillBButtonPanel");
            skillBPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillBPanel, skillBButtonPanel, "SecondSkillButton");

            Panel skillCPanel = GetChild<Panel>("SkillCButtonPanel");
            skillCPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillCPanel, skillCButtonPanel, "ThirdSkillButton");

            Panel skillDPanel = GetChild<Panel>("ActiveButtonPanel");
            skillDPanel.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillDPanel, skillDButtonPanel, "FouthSkillButton");

            // The base initialization runs only after all six buttons have been added.
            base.InitializeCustomElements();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Minimap panel.
            minimapPanel = GetChild<MinimapPanel>("MapPanel");
            // Apply later passes the player to this minimap.
            minimapPanel.Identifier = "MinimapPanel";

            keyboardHintsPanel = GetChild<Panel>("KeyboardPanel");

            // These hint icons are searched inside the keyboard panel, not in the whole layout.
            teleportControlHintPanel = keyboardHintsPanel.GetChild<Panel>("PortKey");
            skillAControlHintPanel = keyboardHintsPanel.GetChild<Panel>("SkillAKey");
            skillBControlHintPanel = keyboardHintsPanel.GetChild<Panel>("SkillBKey");
            skillCControlHintPanel = keyboardHintsPanel.GetChild<Panel>("SkillCKey");
            skillDControlHintPanel = keyboardHintsPanel.GetChild<Panel>("SkillDKey");
            titanSkillControlHintPanel = keyboardHintsPanel.GetChild<Panel>("TitanKey");
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // Hint syncing is skipped while the layout is hidden, so the hints keep their last
            // state until it is shown again.
            if (this.Visible)
            {
                skillAControlHintPanel.Visible = skillAButtonPanel.Visible;
                // Setup.UiScaler is reapplied on every update, so a change in UI scale reaches the
                // hints without applying the layout again.
                skillAControlHintPanel.Scale = Setup.UiScaler;

                skillBControlHintPanel.Visible = skillBButtonPanel.Visible;
                skillBControlHintPanel.Scale = Setup.UiScaler;

                skillCControlHintPanel.Visible = skillCButtonPanel.Visible;
                skillCControlHintPanel.Scale = Setup.UiScaler;

                skillDControlHintPanel.Visible = skillDButtonPanel.Visible;
                skillDControlHintPanel.Scale = Setup.UiScaler;

                titanSkillControlHintPanel.Visible = titanSkillButtonPanel.Visible;
                titanSkillControlHintPanel.Scale = Setup.UiScaler;

                teleportControlHintPanel.Visible = teleportButtonPanel.Visible;
                teleportControlHintPanel.Scale = Setup.UiScaler;
            }
        }

        public override void SetSpecialVisibility(bool visible)
        {
            base.SetSpecialVisibility(visible);

            // The keyboard panel is only assigned in AssignReferences, so it can still be null if
            // this runs before that.
            if (keyboardHintsPanel != null)
            {
                keyboardHintsPanel.Visible = visible;
            }
        }
    }
}
