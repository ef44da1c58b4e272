/*
 * Draws one titan in an equipment grid. Callers set TitanData, TitanUserData and ProductId, then
 * call UpdateEquipmentState. That method hides the markers and picks the active or inactive titan
 * material depending on whether user data exists. It then shows either the current hero's mini
 * picture or a sale badge.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;

using SoulcraftArena.Equipment;
using SoulcraftArenaServerDatatypes.Equipment;

using Delta;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing.Shop;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class TitanTile : BaseEquipmentTile
    {
        public int ProductId { get; set; }

        public TitanData TitanData;
        public UserEquipmentData TitanUserData;

        public bool IsLocked
        {
            get
            {
                // The tile is locked when there is no user data or when its owner id is -1.
                return TitanUserData == null || TitanUserData.EquipmentOwnerId == -1;
            }
        }

        public TitanTile()
            : this(false)
        {
        }

        public TitanTile(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
        }

        public override void UpdateEquipmentState()
        {
            base.UpdateEquipmentState();
            lockedPanel.Visible = false;

            if (salePanel != null)
            {
                salePanel.Visible = false;
            }

            if (TitanUserData != null)
            {
                contentPanel.DefaultMaterial.Name = TitanData.TileMaterialName;

                // When the titan belongs to the character in use, the locked panel is reused to
                // show that hero's mini picture.
                if (TitanUserData.CharacterId == Program.RootScene.CharacterData.CharacterId)
                {
                    lockedPanel.Visible = true;
                    lockedPanel.DefaultMaterial.Name = Program.RootScene.CharacterData.HeroData.HeroMiniMaterial;
                }
            }
            else
            {
                // The sale badge needs a positive product id, an active hero sale, and a price
                // package that names this product as the one on sale.
                if (salePanel != null && ProductId > 0)
                {
                    ProductManager productManager = Program.RootScene.ProductManager;
                    NativePricePackage pricePackage = productManager.GetNativePricePackage(productManager.GetProduct(ProductId).NativePriceId);
                    salePanel.Visible = Program.RootScene.UserInfo.IsHeroSale() && pricePackage.ProductIdAffectedBySale == ProductId;
                }

                contentPanel.DefaultMaterial.Name = TitanData.InactiveMaterialName;
            }

            // Half transparent only for data with owner id -1 that is not equipped; otherwise
            // fully opaque.
            contentPanel.Transparency = TitanUserData != null && TitanUserData.EquipmentOwnerId == -1 && !IsEquipped ? 0.5f : 0;
        }
    }
}
