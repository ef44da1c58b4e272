/*
 * Shows an item card pack as an equipment tile and chooses its materials from ItemPackId, which
 * starts at -1 and is set by callers. BigMaterialName maps ids 1 to 4 to large pack art and
 * returns an empty string for any other id. UpdateEquipmentState runs the base update first and
 * then puts a preview material on the content panel.
 */
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class ItemPackTile : BaseEquipmentTile
    {
        public int ItemPackId;

        #region Properties

        public string BigMaterialName
        {
            get
            {
                switch (ItemPackId)
                {
                    case 1: return "ItemcardpackLarge";
                    case 2: return "ItemcardpackMedium";
                    case 3: return "ItemcardpackSmall";
                    case 4: return "ItemcardpackVerysmall";
                    default: return "";
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPackTile"/> class.
        /// </summary>
        public ItemPackTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPackTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public ItemPackTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.ItemPackId = -1;
        }

        #endregion

        #region Methods

        public override void UpdateEquipmentState()
        {
            base.UpdateEquipmentState();
            string materialName = "";
            // Ids 1 to 3 get preview materials and id 4 gets the very small pack material. Any
            // other id, including the initial -1, falls back to the large preview.
            switch (this.ItemPackId)
            {
                case 1:
                    materialName = "ItemcardpackLargePreview";
                    break;
                case 2:
                    materialName = "ItemcardpackMediumPreview";
                    break;
                case 3:
                    materialName = "ItemcardpackSmallPreview";
                    break;
                case 4:
                    materialName = "ItemcardpackVerysmall";
                    break;
                default:
                    materialName = "ItemcardpackLargePreview";
                    break;
            }

            // This is assigned after the base update, so it is the material left on the content
            // panel even if the base update set one.
            this.contentPanel.DefaultMaterial.Name = materialName;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
        }
        #endregion
    }
}
