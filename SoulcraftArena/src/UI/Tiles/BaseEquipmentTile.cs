/*
 * Abstract base for tiles whose look follows an equipped state: setting IsEquipped calls
 * UpdateEquipmentState, which subclasses extend to set their own picture.
 */
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    public abstract class BaseEquipmentTile : BaseTile
    {
        private bool isEquipped;
        public bool IsEquipped
        {
            get
            {
                return this.isEquipped;
            }
            set
            {
                this.isEquipped = value;
                this.UpdateEquipmentState();
            }
        }

        public BaseEquipmentTile() : this(false) { }
        public BaseEquipmentTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.HandleInput = true;
            this.Selectable = true;
        }

        /// <summary>
        /// Resets the background to the dark item area and hides the locked panel whatever the
        /// IsEquipped value; overrides call this first and then set their content material.
        /// </summary>
        public virtual void UpdateEquipmentState()
        {
            this.DefaultMaterial.Name = "ItemsystemAreaDark";
            if (this.lockedPanel != null)
                this.lockedPanel.Visible = false;
        }

        protected override void DrawControl()
        {
            base.DrawControl();
            // Draws DefaultMaterial again on top of the base drawing, only while the tile is
            // enabled.
            if (this.Enable && this.DefaultMaterial != null)
            {
                this.DefaultMaterial.Draw(this.DrawArea, this.ClipArea);
            }
        }
    }
}
