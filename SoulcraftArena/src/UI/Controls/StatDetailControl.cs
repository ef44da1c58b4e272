/*
 * Fills one "StatLine" row with a stat's localized name, its value and up to three skill bonus
 * values. AssignReferences looks up the five labels, which the setters use without null checks, so
 * it must run first.
 */
namespace SoulcraftArena.UI.Controls
	{
		using Delta.UserInterface.Controls;
		using System;
		using SoulcraftArena.Entities.Units;

		public class StatDetailControl : Panel
		{
			private Label nameLabel;
			private Label statValueLabel;
            private Label statSkillALabel;
			private Label statSkillBLabel;
			private Label statSkillCLabel;

			public StatDetailControl() : this(false) {
			}
	
			public StatDetailControl(bool constructFromContent) : base(constructFromContent) {
				this.contentName = "StatLine";
			}

            public override void AssignReferences()
            {
                base.AssignReferences();

                this.nameLabel = this.GetChild<Label>("StatName", true);
                this.statValueLabel = this.GetChild<Label>("StatValue", true);
                this.statSkillALabel = this.GetChild<Label>("StatSkillAValue", true);
                this.statSkillBLabel = this.GetChild<Label>("StatSkillBValue", true);
                this.statSkillCLabel = this.GetChild<Label>("StatSkillCValue", true);
            }

            /// <summary>
            /// Passes zero for all three scales, which hides every bonus label.
            /// </summary>
            public void SetScaleStat(ScalingStat stat) {
		        this.SetScaleState(stat, 0f, 0f, 0f);
            }

		    public void SetScaleState(ScalingStat stat, float scaleA, float scaleB, float scaleC) {
		        // The localization key is "item_stattype_" followed by the stat type's name in
		        // lower case. The value shows at most two decimals and drops trailing zeros:
		        // 12.345 becomes "12.35" and 10 becomes "10".
		        this.nameLabel.Text = Delta.UserInterface.I18n.Localization.Get("item_stattype_" + stat.StatType.ToString().ToLower());
		        this.statValueLabel.Text = stat.Value.ToString("0.##");

		        // A zero scale hides the label and a nonzero scale shows it again. The bonus uses default
		        // formatting: Value 10 with scale 0.15 gives "+1.5".
		        this.statSkillALabel.Visible = scaleA != 0f;
		        if (scaleA != 0f)
		            this.statSkillALabel.Text = "+" + (stat.Value * scaleA).ToString();
		        else
		            this.statSkillALabel.Visible = false;

                // The second skill follows the same rule: Value 20 with scaleB 0.5 shows "+10".
                this.statSkillBLabel.Visible = scaleB != 0f;
                if (scaleB != 0f)
                    this.statSkillBLabel.Text = "+" + (stat.Value * scaleB).ToString();
                else
                    this.statSkillBLabel.Visible = false;

                this.statSkillCLabel.Visible = scaleC != 0f;
                if (scaleC != 0f)
                    this.statSkillCLabel.Text = "+" + (stat.Value * scaleC).ToString();
                else
                    this.statSkillCLabel.Visible = false;
		    }
		}
	}
