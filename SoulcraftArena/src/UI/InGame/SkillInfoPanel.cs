using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using SoulcraftArena.Skills;

namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// A panel, which shows the selected skill data
    /// </summary>
    public class SkillInfoPanel : IngamePanel
    {
        #region Fields

        /// <summary>
        /// The skill.
        /// </summary>
        private ActiveSkill skill;

        /// <summary>
        /// The skill name label.
        /// </summary>
        private Label headLabel;

        /// <summary>
        /// The panel which shows the skill icon.
        /// </summary>
        private Panel skillIconPanel;

        /// <summary>
        /// The label, where the description is drawn to
        /// </summary>
        private Label skillDescriptionLabel;

        /// <summary>
        /// The 1st attribute label
        /// </summary>
        private Label attribute1Label;

        /// <summary>
        /// The 1st value label
        /// </summary>
        private Label value1Label;

        /// <summary>
        /// The 2nd attribute label
        /// </summary>
        private Label attribute2Label;

        /// <summary>
        /// The 2nd value label
        /// </summary>
        private Label value2Label;

        /// <summary>
        /// The 3rd attribute label
        /// </summary>
        private Label attribute3Label;

        /// <summary>
        /// The 3rd value label.
        /// </summary>
        private Label value3Label;

        private Button helpButton;

        private Panel helpControlHint;

        /// <summary>
        /// The Hud, which called this panel
        /// </summary>
        private Hud hud;

        /// <summary>
        /// The flag which determines if the skill info has changed
        /// </summary>
        private bool skillChanged;
        #endregion Fields

        public string HelpText
        {
            set
            {
                if (this.helpButton != null)
                {
                    this.helpButton.ButtonLabel.Text = value;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the skill.
        /// </summary>
        public ActiveSkill Skill
        {
            get { return this.skill; }
            set
            {
                this.skill = value;
                this.skillChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IngamePanel" /> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillInfoPanel"/> class.
        /// </summary>
        public SkillInfoPanel(Hud setHud)
            : this(false, setHud)
        {
            // The chained constructor already sets this flag, so gamepad B never closes this
            // panel.
            this.closeOnGamepadB = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillInfoPanel"/> class.
        /// </summary>
        public SkillInfoPanel(bool constructFromContent, Hud setHud)
            : base(constructFromContent)
        {
            // Names the content layout whose children AssignReferences looks up by identifier.
            this.contentName = "SkillInfo";
            this.closeOnGamepadB = false;
            this.hud = setHud;
        }

        /// <summary>
        /// Called from the constructor. Declares all child controls to the parent.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            this.headLabel = GetChild<Label>("HeadLabel");
            this.skillIconPanel = GetChild<Panel>("SkillIcon");
            this.skillDescriptionLabel = GetChild<Label>("SkillDescription");

            this.attribute1Label = GetChild<Label>("AttributeName1");
            this.attribute2Label = GetChild<Label>("AttributeName2");
            this.attribute3Label = GetChild<Label>("AttributeName3");

            this.value1Label = GetChild<Label>("AttributeNumber1");
            this.value2Label = GetChild<Label>("AttributeNumber2");
            this.value3Label = GetChild<Label>("AttributeNumber3");

            this.helpButton = GetChild<Button>("HelpButton");
            // Handlers are cleared before OnNextInfo is attached, so the help button only advances
            // the HUD info and no handler from the content stays attached.
            this.helpButton.RemoveAllEventHandlers();

            this.helpButton.Released += OnNextInfo;
            this.helpControlHint = GetChild<Panel>("HelpKey");

            // The key hint starts hidden; UpdateControl shows it only while the panel is visible.
            this.helpControlHint.Visible = false;

            
        }

        /// <summary>
        /// Called on the next info button pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void OnNextInfo(BaseControl sender)
        {
            this.hud.NextInfo();
        }

        #region Protected Methods
        /// <summary>
        /// Draws the control and refreshes the shown skill data, if the skill has changed.
        /// </summary>
        protected override void DrawControl()
        {
            if (this.skillChanged)
            {
                // Refreshing only after Skill is set avoids rebuilding the label texts on every
                // frame. A null skill clears the flag but leaves the old texts in place.
                this.skillChanged = false;

                if (this.Skill != null)
                {
                    this.headLabel.Text = Localization.Get(this.Skill.Name);

                    this.skillIconPanel.DefaultMaterial.Name = this.Skill.MaterialName;
                    this.skillDescriptionLabel.Text = Localization.Get(this.Skill.Description);

                    // Without a configured stat list, fixed damage, cooldown and energy values
                    // come from the main action. Damage is shown as flat plus scaling, so 10 and 5
                    // display as 15.
                    if (this.Skill.ShownStatList == null || this.Skill.ShownStatList.Count == 0)
                    {
                        this.attribute1Label.Text = Localization.Get("skill_stattype_damage");
                        this.value1Label.Text = (Skill.MainSkillActionContainer.GetValue(SkillValueType.DamageFlat) + Skill.MainSkillActionContainer.GetValue(SkillValueType.DamageScaling)).ToString();
                        this.attribute2Label.Text = Localization.Get("skill_stattype_cooldown");
                        this.value2Label.Text = Skill.MainSkillActionContainer.GetValue(SkillValueType.Cooldown).ToString();
                        this.attribute3Label.Text = Localization.Get("skill_stattype_energycost_generic");
                        this.value3Label.Text = Skill.MainSkillActionContainer.GetValue(SkillValueType.EnergyCost).ToString();
                    }
                    else
                    {
                        // Each of the three rows is filled only if the list has that many entries;
                        // rows without an entry are blanked so no text from an earlier skill stays
                        // behind.
                        if (this.Skill.ShownStatList.Count > 0)
                        {
                            this.attribute1Label.Text = this.Skill.ShownStatList[0].ShownName;
                            this.value1Label.Text = this.Skill.ShownStatList[0].GetShownValue(this.Skill.SkillLevel, Skill.Caster.Level).ToString();
                        }
                        else
                        {
                            this.attribute1Label.Text = "";
                            this.value1Label.Text = "";
                        }

                        if (this.Skill.ShownStatList.Count > 1)
                        {
                            this.attribute2Label.Text = this.Skill.ShownStatList[1].ShownName;
                            this.value2Label.Text = this.Skill.ShownStatList[1].GetShownValue(this.Skill.SkillLevel, Skill.Caster.Level).ToString();
                        }
                        else
                        {
                            this.attribute2Label.Text = "";
                            this.value2Label.Text = "";
                        }

                        if (this.Skill.ShownStatList.Count > 2)
                        {
                            this.attribute3Label.Text = this.Skill.ShownStatList[2].ShownName;
                            this.value3Label.Text = this.Skill.ShownStatList[2].GetShownValue(this.Skill.SkillLevel, Skill.Caster.Level).ToString();
                        }
                        else
                        {
                            this.attribute3Label.Text = "";
                            this.value3Label.Text = "";
                        }
                    }
                }
            }

            base.DrawControl();
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (this.Visible)
            {
                // The gamepad key hint is shown only for a full gamepad, not for a micro gamepad.
                this.helpControlHint.Visible = Input.ActiveDevice == DeviceType.Gamepad && !Input.GamePad.IsMicroGamePad;
            }
        }

        #endregion
    }
}
