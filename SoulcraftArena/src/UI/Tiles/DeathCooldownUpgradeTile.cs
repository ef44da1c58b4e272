using System.Linq;

using Delta;
using Delta.UserInterface.Base;

using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Tiles
{
    /// <summary>
    /// Cached for preloading; the tile shows a death cooldown icon and a "+level" label starting at
    /// "+0 ".
    /// </summary>
    [Delta.Utilities.Helpers.Preloading.UICache]
    public class DeathCooldownUpgradeTile : BaseTile
    {
        #region Construction
        /// <summary>
        /// Default constructor for a tile
        /// </summary>
        public DeathCooldownUpgradeTile()
            : this(false)
        {
        }

        /// <summary>
        /// Constructor for a tile that is being made from content
        /// </summary>
        /// <param name="constructFromContent">Whether the tile is being made from content</param>
        public DeathCooldownUpgradeTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public override void AssignReferences()
        {
            // Base must run first, since contentPanel and cooldownLabel are only used after it has
            // assigned them.
            base.AssignReferences();

            contentPanel.Visible = true;
            contentPanel.DefaultMaterial.Name = "ConsumableCDReset";

            // Shows level zero until UpgradeLevel is set; the trailing space matches the setter's
            // format.
            cooldownLabel.Text = "+0 ";
            cooldownLabel.Visible = true;
        }
        #endregion

        /// <summary>
        /// Sets the upgrade level that this tile displays
        /// </summary>
        public int UpgradeLevel
        {
            // Write-only: the level is not stored, only rendered, so the label is the sole record
            // of it.
            set
            {
                // Formats the label, e.g. 4 gives "+4 "; a negative value gives "+-4 " as no range
                // is enforced.
                cooldownLabel.Text = "+" + value + " ";
            }
        }
    }
}
