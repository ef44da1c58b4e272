namespace SoulcraftArena.UI.Buttons
{
    using Delta.Engine;
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Helpers.Preloading;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Engine;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArena.Skills;
    using SoulcraftArena.UI.InGame;
    using Delta.UserInterface.LayoutProperties;
    using System;

    /// <summary>
    /// Custom panel for skill which include multiple panel for ui.
    /// </summary>
    [HideFromEditor]
    public class SkillButtonPanel : Panel
    {
        /// <summary>
        /// The active skill button material transparency which represents that the player has 
        /// unused skill points and isn't upgrading another skill.
        /// Used to notify the player if there are unused skill points available.
        /// </summary>
        private const float OtherSkillActiveTransparency = 0.5f;

        /// <summary>
        /// The name of the material used for the cooldown mask.
        /// </summary>
        private const string CooldownMaterialName = "MainfightAnimationCharge";

        /// <summary>
        /// A value indicating whether the gold price label may be shown.
        /// </summary>
        private bool showGoldPrice;

        /// <summary>
        /// Skill (could be null) of the skill button.
        /// </summary>
        private ActiveSkill skill;

        /// <summary>
        /// Player using the skill button
        /// </summary>
        private BasePlayer caster;

        /// <summary>
        /// Skill button
        /// </summary>
        private Button button;

        /// <summary>
        /// Panel showing the cooldown animation
        /// </summary>
        private Panel cooldownPanel;

        /// <summary>
        /// Panel that shows the skill level
        /// </summary>
        private Panel nextLevelPanel;

        /// <summary>
        /// Button used to show skill info panel
        /// </summary>
        private Button skillInfoButton;

        /// <summary>
        /// Button used to show skill upgrade panel
        /// </summary>
        private Button skillUpgradeButton;

        /// <summary>
        /// panel for skill information
        /// </summary>
        private SkillInfoPanel skillInfoPanel;

        /// <summary>
        /// panel for skill upgrade
        /// </summary>
        private SkillUpgradePanel skillUpgradePanel;

        /// <summary>
        /// panel for hero hud
        /// </summary>
        private Panel heroInfoPanel;

        /// <summary>
        /// Panel for hero data
        /// </summary>
        private Panel heroOverviewPanel;

        /// <summary>
        /// The skill buttons designed Size
        /// </summary>
        private Size designedParentSize;

        /// <summary>
        /// The skill pad button's designed, original cooldown font size.
        /// </summary>
        private int designedCooldownFontSize;

        /// <summary>
        /// The skill pad button's designed, original gold font size.
        /// </summary>
        private int designedGoldFontSize;

        /// <summary>
        /// The design text margin of the skill pad button's gold text label.
        /// </summary>
        private Margin designGoldTextMargin;

        /// <summary>
        /// The skill buttons designed Margin
        /// </summary>
        private Margin designParentMargin;

        /// <summary>
        /// The skill button's gold price label that only appears in instant revive mode.
        /// </summary>
        private Label goldPriceLabel;

        /// <summary>
        /// A value indicating whether the skill button's active material margin was enlarged.
        /// </summary>
        private bool activeMarginEnlarged;

        /// <summary>
        /// A value indicating whether the extra active material margin was added on resizing.
        /// </summary>
        private bool activeMaterialsEnlarged;

        /// <summary>
        /// Gets the pressed.
        /// </summary>
        /// <value>The pressed.</value>
        public override bool IsPressed
        {
            get
            {
                // A drag that starts on the inner button still counts as a press.
                return this.button.IsPressed ? true : this.button.ControlState == ControlState.Dragging;
            }
        }

        /// <summary>
        /// Gets or sets the Transparency of the button.
        /// </summary>
        /// <value>The Transparency.</value>
        public override float Transparency
        {
            get
            {
                return base.Transparency;
            }

            set
            {
                // The colours are only reapplied when the value actually changes. UpdateControl
                // sets this every frame, so the early exit avoids rewriting the same colours.
                if (base.Transparency != value)
                {
                    base.Transparency = value;

                    // Adjust color
                    float a = 1.0f - base.Transparency;
                    if (this.DefaultMaterial != null)
                    {
                        this.DefaultMaterial.BlendColor = new Color(this.DefaultMaterial.BlendColor, a);
                    }

                    if (this.cooldownPanel != null)
                    {
                        this.cooldownPanel.DefaultMaterial.BlendColor = new Color(this.cooldownPanel.DefaultMaterial.BlendColor, a);
                    }

                    if (this.button != null)
                    {
                        this.button.DefaultMaterial.BlendColor = new Color(this.button.DefaultMaterial.BlendColor, a);
                    }

                    if (this.button != null)
                    {
                        this.button.ButtonLabel.FontColor = new Color(this.button.ButtonLabel.FontColor, a);
                    }

                    // Any visible transparency resets the control to Idle, so a dimmed button
                    // cannot keep a pressed state.
                    if (a < 1)
                    {
                        this.ControlState = ControlState.Idle;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the skill used by the skill button.
        /// </summary>
        /// <value>The skill used by the skill button.</value>
        public ActiveSkill Skill
        {
            get
            {
                return this.skill;
            }
        }

        /// <summary>
        /// Gets the caster of the skill button.
        /// </summary>
        /// <value>The caster of the skill button.</value>
        public BaseUnit Caster
        {
            get
            {
                return this.caster;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show gold price].
        /// </summary>
        /// <value><c>true</c> if [show gold price]; otherwise, <c>false</c>.</value>
        public bool ShowGoldPrice
        {
            get
            {
                return this.showGoldPrice;
            }

            set
            {
                this.showGoldPrice = value;

                if (this.goldPriceLabel != null)
                {
                    this.goldPriceLabel.Visible = this.showGoldPrice;
                }
            }
        }

        /// <summary>
        /// Gets or sets a string representing the skill buttons gold label text.
        /// </summary>
        /// <value>A string representing the skill buttons gold label text.</value>
        public string GoldPriceText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [in instant revive mode].
        /// </summary>
        /// <value><c>true</c> if [in instant revive mode]; otherwise, <c>false</c>.</value>
        public bool IsInstantReviceMode { get; set; }

        /// <summary>
        /// Gets a value indicating whether there is any skill panel visible.
        /// </summary>
        /// <value>A value indicating whether there is any skill panel visible.</value>
        private bool isAnySkillPanelVisible
        {
            get
            {
                // This reads the four panels that AssignReferences looks up, so it assumes they
                // were found.
                return this.heroInfoPanel.Visible || this.skillInfoPanel.Visible || this.skillUpgradePanel.Visible || this.heroOverviewPanel.Visible;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillButtonPanel"/> class.
        /// </summary>
        public SkillButtonPanel()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillButtonPanel"/> class.
        /// </summary>
        /// <param name="constructFromContent">if set to true, then the elements of this object will be constructed from the Content.pak.</param>
        public SkillButtonPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            // This name picks the content layout that supplies the SkillButton, CooldownPanel,
            // ActivePanel and GoldPrice children looked up in AssignReferences.
            this.contentName = "SkillButton";

            this.skillInfoButton = new Button()
            {
                HorizontalAlignment = HorizontalAlignmentType.Right,
                VerticalAlignment = VerticalAlignmentType.Bottom,
                ScaleOrientation = ScaleOrientationType.Centered,
                PixelSize = new Size(33, 33),
                Identifier = "SkillInfoButton",
                HandleInput = false,
                IgnoreInput = true,
                Layer = 1,
                Dynamic = true
            };

            this.skillInfoButton.ButtonLabel.Text = "";
            this.skillInfoButton.DefaultMaterial.Name = "SkilldetailInfoNormal";
            this.skillInfoButton.HoveredMaterial.Name = "SkilldetailInfoMouseover";
            this.skillInfoButton.PressedMaterial.Name = "SkilldetailInfoPressed";

            this.skillUpgradeButton = new Button
            {
                HorizontalAlignment = HorizontalAlignmentType.Right,
                VerticalAlignment = VerticalAlignmentType.Top,
                ScaleOrientation = ScaleOrientationType.Centered,
                PixelSize = new Size(40, 40),
                Identifier = "SkillUpgradeButton",
                HandleInput = false,
                IgnoreInput = true,
                Layer = 2,
                Dynamic = true
            };

            this.skillUpgradeButton.ButtonLabel.Text = "";
            this.skillUpgradeButton.DefaultMaterial.Name = "SkilldetailUpgradeNormal";
            this.skillUpgradeButton.HoveredMaterial.Name = "SkilldetailUpgradeMouseover";
            this.skillUpgradeButton.PressedMaterial.Name = "SkilldetailUpgradePressed";

            // The price text starts as "0" until UpdateControl fills it from the skill or the
            // revive cost.
            this.GoldPriceText = "0";
        }

        /// <summary>
        /// Applies the specified values.
        /// </summary>
        /// <param name="caster">A <see cref="BasePlayer"/> representing the controlling player.</param>
        /// <param name="usedSkill">A <see cref="ActiveSkill"/> representing the skill that this button represents.</param>
        public void Apply(BasePlayer caster, ActiveSkill usedSkill)
        {
            if (this.Parent != null)
            {
                // Layout is always rebuilt from the design values captured in AssignReferences, so
                // calling Apply again does not compound the UI scaler.
                this.Parent.Size = this.designedParentSize * Setup.UiScaler;
                this.Parent.Margin = this.designParentMargin * Setup.UiScaler;
                this.button.ButtonLabel.FontSize = (int)(this.designedCooldownFontSize * Setup.UiScaler);
                this.goldPriceLabel.FontSize = (int)(this.designedGoldFontSize * Setup.UiScaler);
                this.goldPriceLabel.TextMargin = this.designGoldTextMargin * Setup.UiScaler;
            }

            this.caster = caster;
            this.skill = usedSkill;

            // The new caster and skill are stored before this check, so a null skill also clears
            // the old one, and UpdateControl and DrawControl then skip the button.
            if (this.skill == null || caster == null)
            {
                this.Visible = false;
                return;
            }

            // The upgrade hint appears only while a skill panel is open, points are left, and the
            // level is below Two. The info hint appears only when the upgrade hint does not, so
            // the two never show together.
            this.skillUpgradeButton.Visible = (this.isAnySkillPanelVisible && caster.SkillPoints > 0 && this.skill.SkillLevel < (int)SkillLevel.Two);
            this.skillInfoButton.Visible = !this.skillUpgradeButton.Visible && this.isAnySkillPanelVisible;

            // Enabled show of upgrade panel only when current skill is upgradeable and skill book is visible
            this.nextLevelPanel.Visible = (this.isAnySkillPanelVisible && caster.SkillPoints > 0 && this.skillUpgradePanel.Skill == this.skill && this.skill.SkillLevel < (int)SkillLevel.Two);

            // While only the info hint shows, the whole button is half dimmed.
            this.Transparency = this.skillInfoButton.Visible ? OtherSkillActiveTransparency : 0.0f;

            // Set material right
            this.Visible = true;

            // With the gold shop enabled, a Common slot shows the shop icon instead of the skill
            // icon.
            if (this.skill.Type == SkillSlotType.Common && caster.GoldShopEnabled)
            {
                this.DefaultMaterial.Name = "IngamebuttonConsumablesShop";
            }
            else
            {
                if (this.skill.Learned || this.isAnySkillPanelVisible)
                {
                    this.DefaultMaterial.Name = this.skill.MaterialName;
                }
                else
                {
                    this.DefaultMaterial.Name = "IngamebuttonLocked";
                }
            }

            if (this.skill.Learned)
            {
                this.button.DefaultMaterial.Name = "IngamebuttonOneNormal";
                this.button.PressedMaterial.Name = "IngamebuttonOnePressed";
                this.button.HoveredMaterial.Name = "IngamebuttonOneMouseover";
            }
            else
            {
                this.button.DefaultMaterial.Name = "IngamebuttonZeroNormal";
                this.button.PressedMaterial.Name = "IngamebuttonZeroPressed";
                this.button.HoveredMaterial.Name = "IngamebuttonZeroMouseover";
            }

            // Instant revive mode overrides every background chosen above.
            if (this.IsInstantReviceMode)
            {
                this.DefaultMaterial.Name = "IngamebuttonContentRevive";
            }

            this.cooldownPanel.DefaultMaterial.Name = CooldownMaterialName;

            // This grows the active material margin by 12.3 percent once, on the first call.
            if (!this.activeMarginEnlarged)
            {
                this.activeMarginEnlarged = true;
                this.button.ActiveMaterial.Margin = new Margin(
                    this.button.ActiveMaterial.Margin.Left * 1.123f,
                    this.button.ActiveMaterial.Margin.Top * 1.123f,
                    this.button.ActiveMaterial.Margin.Right * 1.123f,
                    this.button.ActiveMaterial.Margin.Bottom * 1.123f);
            }
        }

        /// <summary>
        /// updates the skillbutton var.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();
            if (this.skill == null)
            {
                return;
            }

            // In instant revive mode the button is drawn as level Zero whatever the real level is.
            int skillLevel = this.skill.SkillLevel;
            if (this.IsInstantReviceMode)
            {
                skillLevel = 0;
            }

            switch (skillLevel)
            {
                case (int)SkillLevel.Zero:
                    {
                        if (this.skill.Type == SkillSlotType.Common || this.IsInstantReviceMode)
                        {
                            this.skillUpgradeButton.Visible = false;
                            this.skillInfoButton.Visible = false;
                            this.nextLevelPanel.DefaultMaterial.Name = string.Empty;
                            this.button.DefaultMaterial.Name = "IngamebuttonClearNormal";
                            this.button.PressedMaterial.Name = "IngamebuttonClearPressed";
                            this.button.HoveredMaterial.Name = "IngamebuttonClearMouseover";
                        }
                        else
                        {
                            if (!this.skill.Learned)
                            {
                                this.button.DefaultMaterial.Name = "IngamebuttonClearNormal";
                                this.button.PressedMaterial.Name = "IngamebuttonClearPressed";
                                this.button.HoveredMaterial.Name = "IngamebuttonClearMouseover";
                            }
                            else
                            {
                                this.button.DefaultMaterial.Name = "IngamebuttonOneNormal";
                                this.button.PressedMaterial.Name = "IngamebuttonOnePressed";
                                this.button.HoveredMaterial.Name = "IngamebuttonOneMouseover";
                            }

                            // The next-level overlay shows the frame for the level above the
                            // current one.
                            this.nextLevelPanel.DefaultMaterial.Name = "IngamebuttonTwoMouseoverIndividual";
                        }
                    }

                    break;

                case (int)SkillLevel.One:
                    this.nextLevelPanel.DefaultMaterial.Name = "IngamebuttonThreeMouseoverIndividual";
                    this.button.DefaultMaterial.Name = "IngamebuttonTwoNormal";
                    this.button.PressedMaterial.Name = "IngamebuttonTwoPressed";
                    this.button.HoveredMaterial.Name = "IngamebuttonTwoMouseover";
                    break;

                case (int)SkillLevel.Two:
                    this.nextLevelPanel.DefaultMaterial.Name = "IngamebuttonThreeMouseoverIndividual";
                    this.button.DefaultMaterial.Name = "IngamebuttonThreeNormal";
                    this.button.PressedMaterial.Name = "IngamebuttonThreePressed";
                    this.button.HoveredMaterial.Name = "IngamebuttonThreeMouseover";
                    break;

                case (int)SkillLevel.Three:
                    this.nextLevelPanel.DefaultMaterial.Name = "IngamebuttonThreeMouseoverIndividual";
                    this.button.DefaultMaterial.Name = "IngamebuttonFourNormal";
                    this.button.PressedMaterial.Name = "IngamebuttonFourPressed";
                    this.button.HoveredMaterial.Name = "IngamebuttonFourMouseover";
                    break;
            }

            // An unlearned skill always shows the first-level overlay, whatever the switch set.
            if (!this.skill.Learned && !this.IsInstantReviceMode)
            {
                this.nextLevelPanel.DefaultMaterial.Name = "IngamebuttonOneMouseoverIndividual";
            }

            // The name is inverted: this ends true when the skill can NOT be cast, that is when
            // the caster is stunned or silenced or when no action can activate. A true value greys
            // the button below.
            bool skillActionAvailable = true;
            if (!this.Caster.StatProperties.HasBuff(BuffType.Stun) && !this.Caster.StatProperties.HasBuff(BuffType.Silence))
            {
                foreach (SkillAction skillAction in this.skill.MainSkillActionContainer.SkillActionList)
                {
                    if (skillAction.CanActivate)
                    {
                        skillActionAvailable = false;
                    }
                }
            }

            bool hasCooldown = this.skill.MainSkillActionContainer.RemainingState.RemainingCooldown > 0;
            // The button is blocked while some other skill of the same caster is active.
            bool skillActiveBlocked = this.skill.Caster.SkillSystem.ActiveSkill != null && this.skill.Caster.SkillSystem.ActiveSkill.IsActive && this.skill.Caster.SkillSystem.ActiveSkill != this.skill;
            if (this.skill.Type != SkillSlotType.Common || !MultiplayerSystem.Instance.OwnCharacter.GoldShopEnabled)
            {
                if (!this.skill.Enabled || skillActionAvailable)
                {
                    this.DefaultMaterial.BlendColor = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (hasCooldown)
                {
                    this.DefaultMaterial.BlendColor = new Color(0.6f, 0.6f, 0.6f);
                }
                else
                {
                    this.DefaultMaterial.BlendColor = Color.White;
                }
            }
            else if (this.skill.Type == SkillSlotType.Common && this.caster.GoldShopEnabled &&
                Program.GameScene.PlayerHud != null && !Program.GameScene.PlayerHud.GoldShopPanel.Visible)
            {
                // The colour pulses between 0.5 and 1.0 grey to draw attention to the closed gold
                // shop. The sine takes raw milliseconds, so the pulse is very fast.
                this.DefaultMaterial.BlendColor = new Color(0.75f + (MathHelper.Sin(Time.Milliseconds * 1.0f) * 0.25f), 0.75f + (MathHelper.Sin(Time.Milliseconds * 1.0f) * 0.25f), 0.75f + (MathHelper.Sin(Time.Milliseconds * 1.0f) * 0.25f));
            }
            else
            {
                this.DefaultMaterial.BlendColor = Color.White;
            }

            // This runs every frame and overrides the transparency that Apply set.
            this.Transparency = skillActiveBlocked ? OtherSkillActiveTransparency : 0.0f;

            if (this.IsInstantReviceMode)
            {
                this.DefaultMaterial.BlendColor = Color.White;
                this.Transparency = 0f;
            }

            // The cooldown overlay and label text are reset each frame and only turned on again
            // below when they apply.
            this.cooldownPanel.Visible = false;
            this.button.ButtonLabel.Text = "";

            if (!this.IsInstantReviceMode)
            {
                if (this.skill.Type != SkillSlotType.Common || !MultiplayerSystem.Instance.OwnCharacter.GoldShopEnabled)
                {
                    if (hasCooldown)
                    {
                        var skillMaterial = this.cooldownPanel.DefaultMaterial;
                        var cooldown = this.skill.MainSkillActionContainer.RemainingState.RemainingCooldown;
                        var maxCooldown = this.skill.MainSkillActionContainer.RemainingState.RemainingMaxCooldown;
                        if (maxCooldown > 0f)
                        {
                            this.cooldownPanel.Visible = true;

                            // Reverse animation, that it starts with full surface and get smaller until it disappears
                            skillMaterial.CustomAnimationIndex = skillMaterial.AnimationFrameCount - 1 - (int)((cooldown / maxCooldown) * (skillMaterial.AnimationFrameCount - 1));
                            skillMaterial.BlendColor = new Color(skillMaterial.BlendColor, (1f - this.Transparency));
                        }

                        // Show remaining cooldown if the skill's cooldown is above 5 seconds
                        if (this.skill.MainSkillActionContainer.GetValue(SkillValueType.Cooldown) > 5 && this.skill.MainSkillActionContainer.RemainingState.RemainingMaxCooldown > 0f)
                        {
                            // The number is rounded up, so 0.4 seconds left shows "1" and the
                            // label never shows "0".
                            this.button.ButtonLabel.Text = ((int)(cooldown + 1)).ToString();
                        }
                    }

                    // Flicker info button
                    if (this.skillInfoButton.Visible)
                    {
                        // The alpha oscillates between 0.5 and 1.0.
                        this.skillInfoButton.DefaultMaterial.BlendColor = new Color(
                            1f, 1f, 1f, 0.5f + (0.5f * MathHelper.Abs(MathHelper.Sin(Time.Milliseconds * 0.25f))));
                    }

                    // Flicker upgrade button
                    if (this.skillUpgradeButton.Visible)
                    {
                        this.skillUpgradeButton.DefaultMaterial.BlendColor = new Color(
                            1f, 1f, 1f, 0.5f + (0.5f * MathHelper.Abs(MathHelper.Sin(Time.Milliseconds * 0.25f))));
                    }

                    if (this.nextLevelPanel.Visible)
                    {
                        this.nextLevelPanel.DefaultMaterial.BlendColor = new Color(
                            1f, 1f, 1f, MathHelper.Abs(MathHelper.Sin(Time.Milliseconds * 0.25f)));
                    }
                }
            }

            if (this.goldPriceLabel != null)
            {
                this.GoldPriceText = this.IsInstantReviceMode ? this.caster.CurrentInstantReviveGoldCost.ToString() : this.skill.MainSkillActionContainer.GetValue(SkillValueType.GoldCost).ToString();
                // While the skill cools down outside revive mode, the price stays hidden.
                // Elsewhere it shows only in revive mode with ShowGoldPrice set.
                if (hasCooldown && !this.IsInstantReviceMode)
                {
                    this.goldPriceLabel.Visible = false;
                }
                else
                {
                    this.goldPriceLabel.Visible = this.IsInstantReviceMode && this.showGoldPrice;
                    this.goldPriceLabel.Text = this.GoldPriceText;
                }
            }
        }

        /// <summary>
        /// Draws the skill button.
        /// </summary>
        protected override void DrawControl()
        {
            // Nothing is drawn when the button is fully transparent or has no skill, children
            // included.
            if (this.Transparency >= 1.0f || this.skill == null)
            {
                return;
            }

            base.DrawControl();
        }

        /// <summary>
        /// Handles the resizing in scene changes.
        /// </summary>
        protected override void HandleDirtyFlag()
        {
            if (this.Parent != null)
            {
                // The panel is stretched to fill its parent, and every child is scaled by the same
                // ratio.
                float widthFactor = this.Parent.Size.Width / this.Size.Width;
                float heightFactor = this.Parent.Size.Height / this.Size.Height;

                this.ResizeElement(this, widthFactor, heightFactor);

                this.ForEachElement((BaseElement child) =>
                {
                    this.ResizeElement(child, widthFactor, heightFactor);
                    return true;
                }, true);

                this.activeMaterialsEnlarged |= widthFactor > 0f && heightFactor > 0f;
            }

            base.HandleDirtyFlag();
        }

        /// <summary>
        /// Resizes an element to the designated width and height.
        /// </summary>
        /// <param name="element">The element being resized.</param>
        /// <param name="widthFactor">The scaling of the element.</param>
        /// <param name="heightFactor">How high the element is going to be relative to the original size.</param>
        private void ResizeElement(BaseElement element, float widthFactor, float heightFactor)
        {
            if (element != null && widthFactor > 0f && heightFactor > 0f)
            {
                element.Size = new Size(element.Size.Width * widthFactor, element.Size.Height * heightFactor);
                element.Margin = new Margin(element.Margin.Left * widthFactor, element.Margin.Top * heightFactor, element.Margin.Right * widthFactor, element.Margin.Bottom * heightFactor);
                if (element.DefaultMaterial != null)
                {
                    element.DefaultMaterial.Margin = new Margin(element.DefaultMaterial.Margin.Left * widthFactor, element.DefaultMaterial.Margin.Top * heightFactor, element.DefaultMaterial.Margin.Right * widthFactor, element.DefaultMaterial.Margin.Bottom * heightFactor);
                }

                if (element.DisabledMaterial != null)
                {
                    element.DisabledMaterial.Margin = new Margin(element.DisabledMaterial.Margin.Left * widthFactor, element.DisabledMaterial.Margin.Top * heightFactor, element.DisabledMaterial.Margin.Right * widthFactor, element.DisabledMaterial.Margin.Bottom * heightFactor);
                }

                if (element.ActiveMaterial != null)
                {
                    // Active materials get an extra 20 percent margin on top of the scaling on the first pass.
                    float extra = this.activeMaterialsEnlarged ? 1f : 1.2f;
                    element.ActiveMaterial.Margin = new Margin(element.ActiveMaterial.Margin.Left * widthFactor * extra, element.ActiveMaterial.Margin.Top * heightFactor * extra, element.ActiveMaterial.Margin.Right * widthFactor * extra, element.ActiveMaterial.Margin.Bottom * heightFactor * extra);
                }

                if (element.GetType() == typeof(Label))
                {
                    (element as Label).FontSize = (int)((element as Label).FontSize * heightFactor);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="BasePreloadData" /> object containing all information about all
        /// resources that object is using.
        /// </summary>
        /// <param name="data">A <see cref="BasePreloadData" /> object where all preload information will be added.</param>
        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            LowLevelPreloadData lowData = data as LowLevelPreloadData;
            if (lowData != null)
            {
                lowData.AddMaterial(CooldownMaterialName);
            }
        }

        /// <summary>
        /// Initializes all custom elements.
        /// </summary>
        public override void InitializeCustomElements()
        {
            // The hint buttons become children of the skill button, so they lay out and scale with
            // it.
            BaseElement button = this.GetChild<Button>("SkillButton");

            // Add item info button
            button.Add(this.skillInfoButton);
            button.Add(this.skillUpgradeButton);

            base.InitializeCustomElements();
        }

        /// <summary>
        /// Assigns all references needed by the skill button.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            this.button = this.GetChild<Button>("SkillButton");
            this.cooldownPanel = this.GetChild<Panel>("CooldownPanel");
            this.cooldownPanel.IgnoreInput = true;
            this.nextLevelPanel = this.GetChild<Panel>("ActivePanel");
            this.nextLevelPanel.IgnoreInput = true;
            // The gold label is searched recursively. Apply and AssignReferences use it without a
            // null check, and only UpdateControl checks it.
            this.goldPriceLabel = this.GetChild<Label>("GoldPrice", true);
            this.ShowGoldPrice = false;
            // These panels are looked up two levels up, so the button must sit inside that
            // hierarchy.
            this.skillUpgradePanel = this.Parent.Parent.GetChild<SkillUpgradePanel>("SkillUpgradePanel", true);
            this.heroInfoPanel = this.Parent.Parent.GetChild<HeroInfoPanel>("HeroInfoPanel", true);
            // The hero info panel margin is adjusted on every AssignReferences call, so repeated
            // calls shift it further.
            this.heroInfoPanel.Margin = new Margin(this.heroInfoPanel.Margin.Left - 0.005f, this.heroInfoPanel.Margin.Top, this.heroInfoPanel.Margin.Right + 0.015f, 0.0f);
            this.skillInfoPanel = this.Parent.Parent.GetChild<SkillInfoPanel>("SkillInfoPanel", true);
            this.heroOverviewPanel = this.Parent.Parent.GetChild<HeroOverviewPanel>("HeroOverviewPanel", true);

            // These values are the design baseline that Apply multiplies by the UI scaler.
            if (this.Parent != null)
            {
                this.designedParentSize = this.Parent.Size;
                this.designParentMargin = this.Parent.Margin;
                this.designedCooldownFontSize = this.button.ButtonLabel.FontSize;
                this.designedGoldFontSize = this.goldPriceLabel.FontSize;
                this.designGoldTextMargin = this.goldPriceLabel.TextMargin;
            }
        }
    }
}
