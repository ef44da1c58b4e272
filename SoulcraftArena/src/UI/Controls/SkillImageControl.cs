/*
 * Shows three skill icons from a "SkillLine" layout. AssignReferences finds the three icon panels,
 * and assigning SkillSet copies the material names of its first three skills onto them.
 */
namespace SoulcraftArena.UI.Controls
	{
		using Delta.UserInterface.Controls;
		using SoulcraftArena.Skills;

		public class SkillImageControl : Panel
		{
		    private Panel skillAPanel;
		    private Panel skillBPanel;
		    private Panel skillCPanel;

		    public SkillSystem SkillSet {
		        // The property is write-only, and null is ignored so the current icons stay. The
		        // skill list must hold at least three entries, because indexes 0 to 2 are read. A
		        // panel that was not found is skipped, so setting this before AssignReferences
		        // changes nothing.
		        set {
		            if (value == null)
		                return;

                    if (this.skillAPanel != null)
                        this.skillAPanel.DefaultMaterial.Name = value.Skills[0].MaterialName;

                    if (this.skillBPanel != null)
                        this.skillBPanel.DefaultMaterial.Name = value.Skills[1].MaterialName;

                    if (this.skillCPanel != null)
                        this.skillCPanel.DefaultMaterial.Name = value.Skills[2].MaterialName;
		        }
		    }

			public SkillImageControl() : this(false) {
			}

			public SkillImageControl(bool constructFromContent) : base(constructFromContent) {
				this.contentName = "SkillLine";
			}

		    public override void AssignReferences()
		    {
		        base.AssignReferences();

		        this.skillAPanel = this.GetChild<Panel>("SkillAIcon", true);
		        this.skillBPanel = this.GetChild<Panel>("SkillBIcon", true);
		        this.skillCPanel = this.GetChild<Panel>("SkillCIcon", true);
		    }
		}
	}
