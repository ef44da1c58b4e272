/*
 * An equipment tile for a shop bundle: its content panel is always shown, and each equipment-state
 * update sets the panel's picture from BundleData after the base reset.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class BundleTile : BaseEquipmentTile
    {
        public BundleData BundleData { get; set; }

        public SoulcraftArena.Billing.Shop.Product Product { get; set; }

        public BundleTile() : this(false)
        {
        }

        public BundleTile(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public override void UpdateEquipmentState()
        {
            base.UpdateEquipmentState();
            // Without BundleData the panel keeps whatever material name it already had.
            if (this.BundleData != null)
            {
                this.contentPanel.DefaultMaterial.Name = this.BundleData.TileMaterialName;
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.contentPanel.Visible = true;
        }
    }
}
