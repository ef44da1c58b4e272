/*
 * Shows the team speed consumable with its upgrade level written into the cooldown label.
 * AssignReferences sets the picture and starts the label at +0. UpgradeLevel only writes, so it
 * must be set after AssignReferences.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Base;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class SpeedUpgradeTile : BaseTile
    {
        public SpeedUpgradeTile()
            : this(false)
        {
        }

        public SpeedUpgradeTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            contentPanel.DefaultMaterial.Name = "ConsumableTeamSpeed";
            cooldownLabel.Text = "+0 ";
            cooldownLabel.Visible = true;
        }

        public int UpgradeLevel
        {
            set
            {
                // A trailing space is kept, so 3 becomes "+3 ".
                cooldownLabel.Text = "+" + value + " ";
            }
        }
    }
}
