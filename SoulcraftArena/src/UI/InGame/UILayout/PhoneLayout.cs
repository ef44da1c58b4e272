/*
 * Touch-screen HUD layout built from HudMobile content. It has the same six skill buttons and
 * minimap as the desktop layout, plus an on-screen movement controller bound to input stick 0. The
 * constructor creates the controller and the buttons, and InitializeCustomElements loads them into
 * the layout. AssignReferences finds the minimap and the controller's panel. Apply hands the
 * player's skills to the buttons and that panel to the controller, and it uses the panels found by
 * AssignReferences, so it has to run after that lookup.
 */
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Buttons;
using Delta.UserInterface.Base;
using Delta.InputSystem.Devices;
using Delta.InputSystem;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using Delta.Audio;
using Delta.UserInterface.Layouts;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.UI.InGame.UILayout
{
    [HideFromEditor]
    public class PhoneLayout : HudLayout
    {
        private SkillButtonPanel teleportButtonPanel = null;
        private MinimapPanel minimapPanel;
        private SkillButtonPanel skillAButtonPanel;
        private SkillButtonPanel skillBButtonPanel;
        private SkillButtonPanel skillCButtonPanel;
        private SkillButtonPanel skillDButtonPanel;
        private SkillButtonPanel titanSkillButtonPanel;
        /// <summary>
        /// Found in AssignReferences and handed to inputController in Apply.
        /// </summary>
        private InputControllerPanel movementPanel;

        private InputController inputController;

        public PhoneLayout(Hud setHud)
            : base(true, setHud)
        {
            Identifier = "PhoneLayout";

            this.contentName = "HudMobile";

            // Created here so InitializeCustomElements can load it into the layout before Apply
            // connects it to its panel.
            inputController = new InputController();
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

            // Uses the same slot order as the desktop layout: 0 to 3 are the regular skills, 4 the
            // titan skill and 5 the recall; the player needs at least six skills.
            skillAButtonPanel.Apply(player, player.SkillSystem.Skills[0]);
            skillBButtonPanel.Apply(player, player.SkillSystem.Skills[1]);
            skillCButtonPanel.Apply(player, player.SkillSystem.Skills[2]);
            skillDButtonPanel.Apply(player, player.SkillSystem.Skills[3]);
            titanSkillButtonPanel.Apply(player, player.SkillSystem.Skills[4]);
            teleportButtonPanel.Apply(player, player.SkillSystem.Skills[5]);

            inputController.Apply(movementPanel);
            
            Input.AttachToButton((int)GameInputAction.Recall, teleportButtonPanel);
            Input.AttachToButton((int)GameInputAction.FirstSkill, skillAButtonPanel);
            Input.AttachToButton((int)GameInputAction.SecondSkill, skillBButtonPanel);
            Input.AttachToButton((int)GameInputAction.ThirdSkill, skillCButtonPanel);
            Input.AttachToButton((int)GameInputAction.TitanSkill, titanSkillButtonPanel);
            Input.AttachToButton((int)GameInputAction.FourthSkill, skillDButtonPanel);

            // Movement from the on-screen controller feeds stick 0.
            Input.AttachToStick(0, inputController);

            var newInfoPanel = infoPanel as InfoPanel;
            if (infoPanel != null)
            {
                // Key hint icons are hidden on this layout, unlike on desktop.
                newInfoPanel.ControlHintsPanel.Visible = false;
            }
        }

        public override void InitializeCustomElements()
        {
            // The movement controller is loaded straight into the layout itself, not into a slot
            // panel like the buttons.
            LoadAndAddElementAsChild(this, inputController, "MovementController");

            Panel portPanel = GetChild<Panel>("PortButtonPanel");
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

            base.InitializeCustomElements();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            minimapPanel = GetChild<MinimapPanel>("MapPanel");
            minimapPanel.Identifier = "MinimapPanel";

            movementPanel = GetChild<InputControllerPanel>("InputControllerPanel");
            // Puts the controller panel one layer below the layout's own layer.
            movementPanel.Layer = Layer - 1;
         }
    }
}
