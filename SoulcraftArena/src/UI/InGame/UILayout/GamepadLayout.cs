/*
 * Builds the console HUD from the "HudConsole" content and ties six skill buttons to gamepad
 * buttons and their hint textures. The constructor creates the six button panels.
 * InitializeCustomElements loads each one into its placeholder panel. AssignReferences looks up
 * the minimap and the controller hints, and Apply, which reads the minimap field, must run after
 * it. Apply then binds the player's skills and input buttons. Each frame, UpdateControl keeps the
 * key hints in step with their buttons, and Draw moves the on-screen stick, which exists only on a
 * micro gamepad.
 */
using Delta.InputSystem;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Materials;

using SoulcraftArena.Database;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.Engine;

using Delta.UserInterface.LayoutProperties;

namespace SoulcraftArena.UI.InGame.UILayout
{
    /// <summary>
    /// Console HUD layout that binds skill buttons to gamepad buttons and shows matching hint
    /// textures.
    /// </summary>
    [HideFromEditor]
    public class GamepadLayout : HudLayout
    {
        SkillButtonPanel teleportButtonPanel;
        MinimapPanel minimapPanel;

        SkillButtonPanel skillAButtonPanel;
        SkillButtonPanel skillBButtonPanel;
        SkillButtonPanel skillCButtonPanel;
        SkillButtonPanel skillDButtonPanel;
        SkillButtonPanel titanSkillButtonPanel;

        /// <summary>
        /// Set by AssignReferences; UpdateControl does nothing while this is still null.
        /// </summary>
        Panel controllerHintsPanel;

        Panel teleportHintPanel;
        Panel titanHintPanel;

        /// <summary>
        /// Created only in the micro gamepad branch of InitializeCustomElements and null otherwise,
        /// which is why Draw checks stickPanel before using either.
        /// </summary>
        Panel movementPanel;
        Panel stickPanel;

        /// <summary>
        /// The six button panels are created here, before InitializeCustomElements runs, because
        /// that method loads each of them into its placeholder and Apply later fills them with
        /// skills.
        /// </summary>
        public GamepadLayout(Hud setHud) : base(true, setHud)
        {
            Identifier = "GamepadLayout";
            contentName = "HudConsole";

            teleportButtonPanel = new SkillButtonPanel(true);
            titanSkillButtonPanel = new SkillButtonPanel(true);
            skillAButtonPanel = new SkillButtonPanel(true);
            skillBButtonPanel = new SkillButtonPanel(true);
            skillCButtonPanel = new SkillButtonPanel(true);
            skillDButtonPanel = new SkillButtonPanel(true);
        }

        public override void Apply(BasePlayer player)
        {
            base.Apply(player);

            // minimapPanel comes from AssignReferences, so Apply throws a null reference if it
            // runs before that lookup.
            minimapPanel.Apply(player);
            // Skills 0 to 3 are the normal slots, 4 is the titan skill and 5 is teleport, so the
            // player needs at least six skills.
            skillAButtonPanel.Apply(player, player.SkillSystem.Skills[0]);
            skillBButtonPanel.Apply(player, player.SkillSystem.Skills[1]);
            skillCButtonPanel.Apply(player, player.SkillSystem.Skills[2]);
            skillDButtonPanel.Apply(player, player.SkillSystem.Skills[3]);
            titanSkillButtonPanel.Apply(player, player.SkillSystem.Skills[4]);

            teleportButtonPanel.Apply(player, player.SkillSystem.Skills[5]);

            // Button 3 is bound to the titan skill and 4 to the fourth skill, unlike the order the
            // panels were applied in.
            Input.AttachToButton(39, teleportButtonPanel);
            Input.AttachToButton(0, skillAButtonPanel);
            Input.AttachToButton(1, skillBButtonPanel);
            Input.AttachToButton(2, skillCButtonPanel);
            Input.AttachToButton(3, titanSkillButtonPanel);
            Input.AttachToButton(4, skillDButtonPanel);

            // Only on a micro gamepad is the first skill button set active here; on other pads it
            // keeps whatever state it had.
            if(Input.GamePad.IsMicroGamePad)
            {
                skillAButtonPanel.Active = true;
            }

            // Each hint panel is null-checked separately, so content that lacks a hint keeps its
            // other hints. The texture names come from InputHelper per action, so the hints show
            // whatever gamepad button the action uses.
            InfoPanel infoPanelCast = infoPanel as InfoPanel;
            if(infoPanel != null) 
            {
                // The general control hints are hidden on a micro gamepad and shown on other pads.
                infoPanelCast.ControlHintsPanel.Visible = !Input.GamePad.IsMicroGamePad;
                if(infoPanelCast.ItemsHintPanel != null) {
                    infoPanelCast.ItemsHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.ItemShop);
                }
                if(infoPanelCast.StatsHintPanel != null) {
                    infoPanelCast.StatsHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.GameStats);
                }
                if(infoPanelCast.OptionsHintPanel != null) {
                    infoPanelCast.OptionsHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.Menu);
                }
                if(infoPanelCast.EmotesHintPanel != null) {
                    infoPanelCast.EmotesHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.EmoticonsPanel);
                }
                if(infoPanelCast.SkillsHintPanel != null) {
                    infoPanelCast.SkillsHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.HeroInfo);
                }
            }
            // Both key hints are children of the controller panel found in AssignReferences, and
            // they stay null if the content lacks them.
            if(teleportHintPanel != null) {
                teleportHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.Recall);
            }
            if(titanHintPanel != null) {
                titanHintPanel.DefaultMaterial.Name = InputHelper.GetGamePadHintTextureName(GameInputAction.TitanSkill);
            }

        }

        public override void InitializeCustomElements()
        {
            // The placeholder found by name supplies the position, and the skill button loaded
            // into it supplies the visuals.
            Panel teleportButtonPanelOverride = GetChild<Panel>("PortButtonPanel");
            // The material name is cleared, so the placeholder draws nothing once the real button
            // is loaded into it.
            teleportButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(teleportButtonPanelOverride, teleportButtonPanel, "TeleportHomeButton");

            Panel titanButtonPanelOverride = GetChild<Panel>("TitanButtonPanel");
            titanButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(titanButtonPanelOverride, titanSkillButtonPanel, "TitanButton");

            Panel skillAButtonPanelOverride = GetChild<Panel>("SkillAButtonPanel");
            skillAButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillAButtonPanelOverride, skillAButtonPanel, "FirstSkillButton");

            Panel skillBButtonPanelOverride = GetChild<Panel>("SkillBButtonPanel");
            skillBButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillBButtonPanelOverride, skillBButtonPanel, "SecondSkillButton");

            Panel skillCButtonPanelOverride = GetChild<Panel>("SkillCButtonPanel");
            skillCButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillCButtonPanelOverride, skillCButtonPanel, "ThirdSkillButton");

            Panel skillDButtonPanelOverride = GetChild<Panel>("ActiveButtonPanel");
            skillDButtonPanelOverride.DefaultMaterial.Name = "";
            LoadAndAddElementAsChild(skillDButtonPanelOverride, skillDButtonPanel, "FouthSkillButton");

            // On a micro gamepad, the buttons are moved to the right edge and an on-screen stick
            // area is added at the bottom left.
            if(Input.GamePad.IsMicroGamePad) {
                skillAButtonPanelOverride.Margin = new Margin(0f, 0f, 0.132f, 0.016f);
                skillCButtonPanelOverride.Margin = new Margin(0f, 0f, 0.01929688f, 0.08789063f);
                skillDButtonPanelOverride.Margin = new Margin(0f, 0f, 0.132f, 0.162f);

                titanButtonPanelOverride.Margin = new Margin(0f, 0f, 0.049f, 0.162f);
                titanButtonPanelOverride.HorizontalAlignment = HorizontalAlignmentType.Right;

                teleportButtonPanelOverride.Margin = new Margin(0f, 0f, 0.049f, 0.016f);
                teleportButtonPanelOverride.HorizontalAlignment = HorizontalAlignmentType.Right;

                // The movement area is a 0.2 by 0.2 square near the bottom left, and the stick
                // inside it stretches to fill it. Draw then shifts the stick by changing its
                // margins.
                movementPanel = new Panel();
                movementPanel.Size = new Size(0.2f, 0.2f);
                movementPanel.DefaultMaterial = new Material("IngameMovearea");
                movementPanel.Margin = new Margin(0.01f, 0.01f, 0.01f, 0.15f);
                movementPanel.HorizontalAlignment = HorizontalAlignmentType.Left;
                movementPanel.VerticalAlignment = VerticalAlignmentType.Bottom;
                
                stickPanel = new Panel();
                stickPanel.Size = new Size(0.086f, 0.086f);
                stickPanel.DefaultMaterial = new Material("IngameWalkNormal");
                stickPanel.HorizontalAlignment = HorizontalAlignmentType.Stretch;
                stickPanel.VerticalAlignment = VerticalAlignmentType.Stretch;
                movementPanel.Add(stickPanel);
                Add(movementPanel);
            }

            // The base initialisation runs only after all custom buttons and the stick area have
            // been added as children.
            base.InitializeCustomElements();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            minimapPanel = GetChild<MinimapPanel>("MapPanel");
            // From here on, lookups of this panel by identifier must use MinimapPanel, not
            // MapPanel.
            minimapPanel.Identifier = "MinimapPanel";

            

            controllerHintsPanel = GetChild<Panel>("ControllerPanel");

            teleportHintPanel = controllerHintsPanel.GetChild<Panel>("PortKey");
            titanHintPanel = controllerHintsPanel.GetChild<Panel>("TitanKey");
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // Returns early while the layout is hidden or before AssignReferences has found the
            // hints panel, so the hint fields below are not touched in those cases.
            if(!Visible || controllerHintsPanel == null)
                return;

            // Only the hints container follows the UI scale. The two hints are set to 1 so that
            // they are not scaled twice.
            controllerHintsPanel.Scale = Setup.UiScaler;

            // Each key hint copies the visibility of its button, so hiding the teleport or titan
            // button also hides its hint.
            teleportHintPanel.Visible = teleportButtonPanel.Visible;
            teleportHintPanel.Scale = 1.0f;
            titanHintPanel.Visible = titanSkillButtonPanel.Visible;
            titanHintPanel.Scale = 1.0f;
        }

        public override void Draw()
        {
            if(stickPanel != null)
            {
                // A micro gamepad drives the on-screen stick from RightStick, and any other pad
                // from LeftStick.
                Point offset = Input.GamePad.GetStickPosition(Input.GamePad.IsMicroGamePad ? Delta.InputSystem.Data.GamePadStick.RightStick : Delta.InputSystem.Data.GamePadStick.LeftStick);
                // The stick offset is scaled to 95% of the stick width, and Y is flipped from
                // stick space to screen space.
                offset = offset * stickPanel.DrawArea.Width * 0.95f;
                // For a full push to the right, (1, 0), with a stick width of 0.086, X becomes 1 ×
                // 0.086 × 0.95 = 0.0817. A full upward push gives Y = -0.0817.
                offset.Y = -offset.Y;

                Point center = movementPanel.DrawArea.Center;
                // Each side gets the offset only when it lies on that side of the movement centre,
                // and the others get zero.
                stickPanel.Margin = new Margin(offset.X < center.X ? offset.X : 0, offset.Y < center.Y ? offset.Y : 0, offset.X > center.X ? offset.X : 0, offset.Y > center.Y ? offset.Y : 0);
            }
            // The stick margins are set before the base draw, so this frame's draw already uses
            // the current stick value.
            base.Draw();
        }
    }
}
