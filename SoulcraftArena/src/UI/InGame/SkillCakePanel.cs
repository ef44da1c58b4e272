/*
 * Shows a four-piece skill wheel for the local player's character, an info area for the selected
 * piece, and buttons to learn or level up the selected skill, toggle automatic skill upgrades, and
 * close the panel. UpdateControl turns gamepad stick, held-mouse or touch direction into
 * cakeAngle, snaps it to a multiple of 90 and stores the matching piece in selectedCakePie. Draw
 * reads that selection to fill the labels, set the learn button's state and draw the highlight.
 * Each piece index goes through GetSkillIndexForCakePie to reach a skill slot. A purchase becomes
 * a network event on clients and a direct call otherwise.
 */
using Delta.Engine;
using Delta.Graphics;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.Platforms;
using Delta.Rendering.Basics.Fonts;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// A panel, which shows a rotating cake with skills on the cake pieces and also info for the selected skill
    /// </summary>
    public class SkillCakePanel : IngamePanel
    {
        #region Fields

        /// <summary>
        /// The font used to write on the cake and the info area.
        /// </summary>
        private static Font soulcraftFont = null;

        /// <summary>
        /// The cake angle. Used to compute which cake pie should be highlighted
        /// </summary>
        private float cakeAngle;
        
        /// <summary>
        /// The cake pie which is currently selected/highlighted.
        /// </summary>
        private int selectedCakePie;

        /// <summary>
        /// The skill title label, drawn in the upper part of the info area
        /// </summary>
        private readonly Label skillTitleLabel;

        /// <summary>
        /// The skill values label, list all values/attributes of a skill
        /// </summary>
        private readonly Label skillValuesLabel;

        /// <summary>
        /// The button to learn/level up a skill
        /// </summary>
        private readonly ActionButton learnLevelUpButton;

        /// <summary>
        /// The button to toggle autoskillers
        /// </summary>
        private readonly ActionButton toggleAutoSkillButton;

        /// <summary>
        /// The button to close the panel
        /// </summary>
        private readonly Button closeButton;

        /// <summary>
        /// The base action button size.
        /// </summary>
        private Size actionButtonSize;

        /// <summary>
        /// The cake pie material.
        /// </summary>
        private readonly Material cakePieMaterial;

        /// <summary>
        /// The player, which is set for this control.
        /// </summary>
        private readonly BasePlayer player;
        #endregion Fields

        /// <summary>
        /// Gets the soulcraft font.
        /// </summary>
        private static Font SoulcraftFont
        {
            get
            {
                // Built on first access and then shared by every instance through the static
                // field: size 22, outlined with border shine, drawn on the third render layer.
                if (soulcraftFont == null)
                    soulcraftFont = new Font(
                        Font.GameFontName,
                        22,
                        FontStyle.Regular | FontStyle.Outline | FontStyle.BorderShine)
                        { DrawLayer = Delta.Rendering.Enums.RenderLayer.ThirdLayer };

                return soulcraftFont;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SkillCakePanel" /> class.
        /// </summary>
        /// <param name="setPlayer">The set player.</param>
        public SkillCakePanel(BasePlayer setPlayer)
        {
            // Only used in UpdateControl as a null guard before the auto-upgrade label is
            // refreshed; Draw reads the character from MultiplayerSystem instead.
            this.player = setPlayer;
            DefaultMaterial.Name = "CakeblockSkills";
            HandleInput = true;

            // Starts empty; Draw writes the localized name and description of the selected piece's
            // skill into these two labels every frame.
            skillTitleLabel = new Label()
            {
                Identifier = "SkillTitleLabel",
                HandleInput = false,
                Dynamic = true,
                FontColor = Color.White,
                Text = ""
            };
            Add(skillTitleLabel);

            skillValuesLabel = new Label()
            {
                Identifier = "SkillValuesLabel",
                HandleInput = false,
                Dynamic = true,
                FontColor = Color.White,
                Text = ""
            };
            Add(skillValuesLabel);

            // The fixed "Level up" text is replaced in Draw with the localized learn or level-up
            // text once a piece with a skill is selected.
            learnLevelUpButton = new ActionButton()
            {
                Identifier = "LearnLevelUpButton",
                HandleInput = true,
                Dynamic = true,
            };
            learnLevelUpButton.ButtonLabel.Text = "Level up";
            Add(learnLevelUpButton);

            // The "buy" text only lasts until UpdateControl, which rewrites it as the
            // enable/disable auto text whenever player is non-null.
            toggleAutoSkillButton = new ActionButton()
            {
                Identifier = "BuyUpgradButton",
                HandleInput = true,
                Dynamic = true
            };
            toggleAutoSkillButton.ButtonLabel.Text = Localization.Get("buy");
            Add(toggleAutoSkillButton);

            // One material for every button state, so the close button looks the same whether
            // hovered, pressed or disabled.
            var closeMaterial = new Material("CloseX");
            closeButton = new Button()
            {
                HandleInput = true,
                Dynamic = true,
                ActiveMaterial = closeMaterial,
                DefaultMaterial = closeMaterial,
                DisabledMaterial = closeMaterial,
                HighlightMaterial = closeMaterial,
                HoveredMaterial = closeMaterial,
                PressedMaterial = closeMaterial,
            };
            Add(closeButton);

            // The button's starting size is kept so HandleDirtyFlag scales from it each time;
            // scaling the current size instead would shrink the buttons again on every move or
            // resize.
            actionButtonSize = learnLevelUpButton.Size;

            this.cakePieMaterial = new Material("CakeblockSkillsCakepiece");
            // Starting at 15 degrees puts the first snap in UpdateControl into the 0 to 90 band,
            // so piece 0 is selected and cakeAngle becomes 0.
            this.cakeAngle = 15;
            this.selectedCakePie = 0;

            // Releasing the button buys the skill of whichever piece is selected at that moment.
            this.learnLevelUpButton.Released += (a) =>
                {
                    BuySelectedSkill();
                };

            // Flips the shared flag; the button's label catches up on the next UpdateControl.
            this.toggleAutoSkillButton.Released += (a) =>
            {
                Setup.AutoUpgradeSkills = !Setup.AutoUpgradeSkills;
            };

            // Closes on Pressed, one step earlier than the other buttons, which act on Released.
            this.closeButton.Pressed += (a) =>
                {
                    this.ToggleOpenClose();
                };
        }

        /// <summary>
        /// Handles the dirty flag. This flag is set when the window is moved or resized.
        /// </summary>
        protected override void HandleDirtyFlag()
        {
            // The base layout runs first, then every child is placed as a fraction of the panel
            // Size, so the layout follows resizes. With a width of 0.8 the title label is 0.32
            // wide and starts 0.4 in.
            base.HandleDirtyFlag();

            skillTitleLabel.DefaultMaterial = null;
            skillTitleLabel.FontSize = 30;
            skillTitleLabel.Size = new Size(0.4f * Size.Width, 0.225f * Size.Height);
            skillTitleLabel.Margin = new Margin(
                xMargin: 0.5f * Size.Width,
                yMargin: 0.1f * Size.Height);

            skillValuesLabel.DefaultMaterial = null;
            skillValuesLabel.FontSize = 22;
            skillValuesLabel.Size = new Size(0.4f * Size.Width, 0.5f * Size.Height);
            skillValuesLabel.Margin = new Margin(
                xMargin: 0.525f * Size.Width,
                yMargin: 0.3f * Size.Height);

            skillValuesLabel.TextVerticalAlignment = VerticalAlignmentType.Top;
            skillValuesLabel.TextHorizontalAlignment = HorizontalAlignmentType.Left;

            this.learnLevelUpButton.ButtonLabel.FontSize = 20;
            // Both action buttons get 0.625 of the stored original size and share the same height
            // row at 0.775, side by side at 0.475 and 0.7 of the width.
            this.learnLevelUpButton.Size = this.actionButtonSize * 0.625f;
            this.learnLevelUpButton.Margin = new Margin(
                xMargin: 0.7f * this.Size.Width,
                yMargin: 0.775f * this.Size.Height);

            this.toggleAutoSkillButton.ButtonLabel.FontSize = 20;
            this.toggleAutoSkillButton.Size = this.actionButtonSize * 0.625f;
            this.toggleAutoSkillButton.Margin = new Margin(
                xMargin: 0.475f * this.Size.Width,
                yMargin: 0.775f * this.Size.Height);
            this.toggleAutoSkillButton.IconMaterial = null;

            this.closeButton.ButtonLabel.Text = "";
            // Unlike the other children, the close button has a fixed size of 0.05 that ignores
            // the panel size. It is pinned to the top-right corner by alignment with zero margins.
            this.closeButton.Size = new Size(0.05f, 0.05f);
            this.closeButton.Margin = new Margin(
                xMargin: 0 * Size.Width,
                yMargin: -0 * Size.Height);
            this.closeButton.HorizontalAlignment = HorizontalAlignmentType.Right;
            this.closeButton.VerticalAlignment = VerticalAlignmentType.Top;

        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw()
        {
            // The base draw (panel background) goes first so the wheel text, icons and overlays
            // end up on top of it.
            base.Draw();
            if (Visible)
            {
                // Every value on the wheel comes from this character, not from the player passed
                // to the constructor.
                BasePlayer ownCharacter = MultiplayerSystem.Instance.OwnCharacter;
                // The wheel sits in a square of this size at the panel's top-left corner.
                // UpdateControl repeats the same size for its hit test, so the two must change
                // together.
                var cakeSize = new Size(0.314793f, 0.314793f);
                var centralPoint = DrawArea.TopLeft + (Point)(cakeSize * 0.5f);
                var cakeArea = new Rectangle(DrawArea.TopLeft, cakeSize);
                // Distances from the wheel centre: the level text sits at 0.04, while the skill
                // icon and the slot letter both sit at 0.1 and overlap.
                float cakePieIconDistance = 0.1f;
                float cakePieLightningDistance = 0.04f;
                float cakePieStarDistance = 0.1f;
                float cakePieBaseAngle = 0.0f;

                Size actionIconSize = new Size(0.075f, 0.075f);

                // Loops over the four pies. The null check and all the drawing below use the
                // mapped skill index.
                for (int i = 0; i < 4; i++)
                {
                    // Empty slots are skipped completely. That includes the selected-piece block
                    // below, so selecting an empty piece leaves the labels and learn button as
                    // they were.
                    if (ownCharacter.SkillSystem.Skills[this.GetSkillIndexForCakePie(i)] != null)
                    {
                        // Each piece's direction is i*90 degrees. The offsets below use the angle
                        // minus 90, so piece 0 uses cos(-90), sin(-90) = (0, -1) and the next
                        // pieces step by 90 from there.
                        cakePieBaseAngle = i*90.0f;

                        int skillIndex = this.GetSkillIndexForCakePie(i);

                        // Starts locked when no skill points are left. The checks below can only
                        // add locks, never remove one, and the result enables or disables the
                        // learn button.
                        bool isSkillOrMaxLocked = ownCharacter.SkillPoints <= 0;

                        Material skillIconMaterial = new Material(ownCharacter.SkillSystem.Skills[skillIndex].MaterialName);
                        var cakeOffsetSize = new Size(MathHelper.Cos(cakePieBaseAngle - 90), MathHelper.Sin(cakePieBaseAngle - 90)) * cakePieLightningDistance;
                        // Learned skills show SkillLevel + 1, so a stored level 0 reads as 1.
                        // Unlearned skills show "NL".
                        SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, ownCharacter.SkillSystem.Skills[skillIndex].Learned ? (ownCharacter.SkillSystem.Skills[skillIndex].SkillLevel + 1).ToString() : "NL");

                        cakeOffsetSize = new Size(MathHelper.Cos(cakePieBaseAngle - 90), MathHelper.Sin(cakePieBaseAngle - 90)) * cakePieIconDistance;
                        skillIconMaterial.BlendColor = Color.White;
                        skillIconMaterial.Draw(
                            new Rectangle(
                                centralPoint + (Point)cakeOffsetSize - (Point)(actionIconSize * 0.5f), 
                                actionIconSize),
                            Screen.Area);

                        cakeOffsetSize = new Size(MathHelper.Cos(cakePieBaseAngle - 90), MathHelper.Sin(cakePieBaseAngle - 90)) * cakePieStarDistance;
                        // Writes the input letter of the slot type in its colour on top of the
                        // icon position; types not listed draw no letter.
                        switch (ownCharacter.SkillSystem.Skills[skillIndex].Type)
                        {
                            case SkillSlotType.First:
                                SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, "A", Color.LightGreen);
                                break;
                            case SkillSlotType.Second:
                                SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, "X", Color.LightBlue);
                                break;
                            case SkillSlotType.Third:
                                SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, "B", Color.LightRed);
                                break;
                            case SkillSlotType.Fourth:
                                SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, "Y", Color.LightRed);
                                break;
                            case SkillSlotType.Titan:
                                SoulcraftFont.Write(centralPoint + (Point)cakeOffsetSize, "RB", Color.White);
                                break;
                        }

                        // At level 3 or higher the piece gets a half-transparent green overlay and
                        // can't be bought. The shared piece material is rotated to this piece's
                        // direction before drawing.
                        if(ownCharacter.SkillSystem.Skills[skillIndex].SkillLevel >= 3)
                        {
                            isSkillOrMaxLocked = true;
                            this.cakePieMaterial.BlendColor = new Color(Color.Green, 0.5f);
                            this.cakePieMaterial.Rotation = cakePieBaseAngle;
                            this.cakePieMaterial.Draw(cakeArea, cakeArea);
                        }

                        // The skill leveled last is dimmed and locked, so the same skill can't be
                        // bought twice in a row.
                        if (ownCharacter.LastSkillLevelUpIndex == skillIndex)
                        {
                            isSkillOrMaxLocked = true;
                            this.cakePieMaterial.BlendColor = new Color(Color.Black, 0.5f);
                            this.cakePieMaterial.Rotation = cakePieBaseAngle;
                            this.cakePieMaterial.Draw(cakeArea, cakeArea);
                        }

                        // A Fourth-slot skill stays dimmed and locked while the character is below
                        // level 4.
                        if (ownCharacter.SkillSystem.Skills[skillIndex].Type == SkillSlotType.Fourth && ownCharacter.Level < 4)
                        {
                            isSkillOrMaxLocked = true;
                            this.cakePieMaterial.BlendColor = new Color(Color.Black, 0.5f);
                            this.cakePieMaterial.Rotation = cakePieBaseAngle;
                            this.cakePieMaterial.Draw(cakeArea, cakeArea);
                        }

                        // Runs after all lock checks, so isSkillOrMaxLocked already holds its
                        // final value for this piece when it sets the button's Enable.
                        if (this.selectedCakePie == i)
                        {
                            skillTitleLabel.Text = Localization.Get(ownCharacter.SkillSystem.Skills[skillIndex].Name);
                            skillValuesLabel.Text = Localization.Get(ownCharacter.SkillSystem.Skills[skillIndex].Description);

                            // The enum name is lowercased into a localization key; a value named
                            // Area would look up "range_type_area". The target type below follows
                            // the same pattern.
                            string rangeLocalizedText = ownCharacter.SkillSystem.Skills[skillIndex].RangeType.ToString();
                            SoulcraftFont.Write(
                                DrawArea.TopLeft + new Point(0.575f * this.Size.Width, 0.7f * this.Size.Height), 
                                Localization.Get("range_type_" + rangeLocalizedText.ToLower()),
                                Color.LightBlue);

                            string targetLocalizedText = ownCharacter.SkillSystem.Skills[skillIndex].TargetType.ToString();
                            SoulcraftFont.Write(
                                DrawArea.TopLeft + new Point(0.8f * this.Size.Width, 0.7f * this.Size.Height),
                                Localization.Get("target_type_" + targetLocalizedText.ToLower()),
                                Color.LightBlue);

                            // Learned skills switch the button to the upgrade state; unlearned
                            // ones show the learn state and text.
                            if (ownCharacter.SkillSystem.Skills[skillIndex].Learned)
                            {
                                this.learnLevelUpButton.ActionState = ActionButtonState.Upgrade;
                                this.learnLevelUpButton.ButtonLabel.Text = Localization.Get("button_level_up");
                            }
                            else
                            {
                                this.learnLevelUpButton.ActionState = ActionButtonState.Unlocked;
                                this.learnLevelUpButton.ButtonLabel.Text = Localization.Get("button_learn");
                            }
                            this.learnLevelUpButton.Enable = !isSkillOrMaxLocked;
                        }
                    }
                }

                // Same text either way; only the colour changes, green while points remain and red
                // at zero or below.
                if (ownCharacter.SkillPoints > 0)
                {
                    SoulcraftFont.Write(
                        DrawArea.TopLeft + new Point(0.7f * this.Size.Width, 0.12f * this.Size.Height),
                        Localization.Get("button_skillpoint") + ": " + ownCharacter.SkillPoints,
                        Color.Green);
                }
                else
                {
                    SoulcraftFont.Write(
                        DrawArea.TopLeft + new Point(0.7f * this.Size.Width, 0.12f * this.Size.Height),
                        Localization.Get("button_skillpoint") + ": " + ownCharacter.SkillPoints,
                        Color.Red);
                }


                // The final highlight is drawn half-transparent at cakeAngle. UpdateControl has
                // already snapped it to 0, 90, 180 or 270, so it lines up with the selected piece.
                this.cakePieMaterial.BlendColor = new Color(Color.White, 0.5f);
                this.cakePieMaterial.Rotation = this.cakeAngle;
                this.cakePieMaterial.Draw(cakeArea, cakeArea);
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            // Refreshed every update so the label always shows the opposite of the current
            // auto-upgrade setting.
            if (player != null)
            {
                this.toggleAutoSkillButton.ButtonLabel.Text =  (Setup.AutoUpgradeSkills ? Localization.Get("button_disable") : Localization.Get("button_enable")) + " " + Localization.Get("button_auto");
            }

            // A device that gives no usable direction this frame leaves cakeAngle, and so the
            // selection, unchanged.
            Point movePosition = Point.Zero;
            switch (Input.ActiveDevice)
            {
                case DeviceType.Gamepad:
                    // Use the gamepad stick to find the selected pie on the cake
                    movePosition = InputHelper.GetStick(GameStickAction.MovementPrimary);

                    // A centred stick keeps the last selection instead of snapping to a default
                    // piece.
                    if (movePosition.X == 0 && movePosition.Y == 0)
                        break;

                    // The stick angle uses negated axes plus 180, plus the same +45 offset as the
                    // pointer paths below, so the selected pie matches the drawn pie directions.
                    this.cakeAngle = MathHelper.Atan(-movePosition.X, -movePosition.Y) + 180 + 45;
                    break;
                // Mouse and keyboard share this path: the pointer only counts while the left
                // button is held down.
                case DeviceType.Mouse:
                // Use the mouse position
                case DeviceType.Keyboard:
                    if (Input.Mouse.GetState(MouseButton.Left) != InputState.Down)
                        break;

                    // Same centre as in Draw. The 0.14 radius is a little under half the 0.314793
                    // wheel size, so presses near the rim or outside the wheel are ignored.
                    Point cakeCenter = DrawArea.TopLeft + (Point)(new Size(0.314793f, 0.314793f) * 0.5f);
                    if (Point.Distance(Input.Mouse.Position, cakeCenter) >= 0.14f)
                        break;

                    movePosition = Input.Mouse.Position - cakeCenter;
                    if (movePosition.X == 0 && movePosition.Y == 0)
                        break;

                    // Adding 45 moves each piece's band so it spans 45 degrees either side of the
                    // piece's direction. A raw angle of 30 gives 75 and piece 0; a raw 50 gives 95
                    // and piece 1.
                    this.cakeAngle = MathHelper.Atan(movePosition.X, -movePosition.Y) + 45;
                    break;
                case DeviceType.Touch:
                    // Only the first active touch is used; when nothing touches the screen, the
                    // call returns null and the selection stays.
                    var myMouse = Input.Touch.GetActiveTouch(0);
                    if (myMouse == null)
                        break;

                    cakeCenter = DrawArea.TopLeft + (Point)(new Size(0.314793f, 0.314793f) * 0.5f);
                    if (Point.Distance(myMouse.Position, cakeCenter) >= 0.14f)
                        break;

                    movePosition = myMouse.Position - cakeCenter;
                    if (movePosition.X == 0 && movePosition.Y == 0)
                        break;

                    this.cakeAngle = MathHelper.Atan(movePosition.X, -movePosition.Y) + 45;
                    break;
            }

            // Keeps the angle within 0 to 360 before snapping. A raw -30 plus 45 gives 15, which
            // stays as is; 340 plus 45 gives 385, which wraps to 25 and also selects piece 0.
            while (cakeAngle > 360)
                cakeAngle -= 360;
            while (cakeAngle < 0)
                cakeAngle += 360;

            // Finds the 90-degree band that holds the angle, replaces the angle with the band
            // start and records that piece; 200 becomes 180 and piece 2. Because the angle is
            // snapped every frame, a frame without input keeps the same piece.
            for (int i = 0; i < 4; i++)
            {
                float number = i * 90;
                if (this.cakeAngle >= number && this.cakeAngle < number + 90)
                {
                    this.cakeAngle = number;
                    this.selectedCakePie = i;
                    break;
                }
            }

            // The buy is triggered once, on the frame A goes down, not again while it stays held.
            if (Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed)
            {
                this.BuySelectedSkill();
            }
        }

        /// <summary>
        /// Buys a new skill, as a preview function.
        /// </summary>
        /// <param name="upgradingSkill">The upgrading skill.</param>
        public void BuyNewSkill(int upgradingSkill)
        {
            // The argument is a piece index, not a skill index; it goes through
            // GetSkillIndexForCakePie like a wheel selection. UpdateControl sets selectedCakePie
            // from cakeAngle again on the next update, so the selection reverts to the wheel's
            // piece.
            this.selectedCakePie = upgradingSkill;
            this.BuySelectedSkill();
        }

        /// <summary>
        /// Gets the skill index for the cake pie.
        /// </summary>
        /// <param name="cakePie">The cake pie.</param>
        /// <returns>The skill index</returns>
        private int GetSkillIndexForCakePie(int cakePie)
        {
            // Pieces 0 to 3 map to skill slots 4, 2, 0 and 1; 4 maps to 3, and any other value
            // falls back to slot 0.
            switch (cakePie)
            {
                case 0: return 4;
                case 1: return 2;
                case 2: return 0;
                case 3: return 1;
                case 4: return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Buys the selected skill.
        /// </summary>
        private void BuySelectedSkill()
        {
            // A client only asks for the purchase by queuing a TryBuySkillEvent for its own
            // character. Any other mode calls TryBuySkill on the character directly. Both send the
            // mapped skill index, not the piece index.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new TryBuySkillEvent(
                    MultiplayerSystem.Instance.OwnCharacter,
                    GetSkillIndexForCakePie(selectedCakePie)));
            }
            else
            {
                MultiplayerSystem.Instance.OwnCharacter.TryBuySkill(GetSkillIndexForCakePie(selectedCakePie));
            }
        }
    }
}
