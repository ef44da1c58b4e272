/*
 * Draws one hero skin in an equipment grid, with owned and sale markers. Callers fill DisplayHero,
 * SkinData, SkinUserData and ProductId, then call UpdateEquipmentState. That method resets the
 * markers and repaints the tile from those values. A null SkinData stands for the hero's default
 * look, which is taken from DisplayHero.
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
    public class SkinTile : BaseEquipmentTile
    {
        public HeroData DisplayHero { get; set; }

        public SkinData SkinData { get; set; }

        public UserEquipmentData SkinUserData { get; set; }

        public int ProductId { get; set; }

        public bool IsLocked
        {
            get
            {
                // A ProductId of -1 means the tile is never locked. Otherwise it is locked when
                // there is no user data, or when the data has owner id -1.
                return ProductId != -1 && (SkinUserData == null || SkinUserData.EquipmentOwnerId == -1);
            }
        }

        public SkinTile()
            : this(false)
        {
        }

        public SkinTile(bool constructFromContent)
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
            // Markers are hidden first, so each call starts clean and only the branches below
            // decide what shows.
            lockedPanel.Visible = false;

            if (salePanel != null)
            {
                salePanel.Visible = false;
            }

            if (SkinUserData != null)
            {
                contentPanel.DefaultMaterial.Name = SkinData == null ? DisplayHero.TileMaterialName : SkinData.TileMaterialName;

                // The owned marker is shown only when this skin belongs to the character currently
                // in use.
                if (SkinUserData.CharacterId == Program.RootScene.CharacterData.CharacterId)
                {
                    lockedPanel.Visible = true;
                    lockedPanel.DefaultMaterial.Name = "MiniOwned";
                }
            }
            else
            {
                // Without user data, the default look still counts as owned when the current
                // character wears no skin.
                if(Program.RootScene.CharacterData.SkinData == null && SkinData == null)
                {
                    lockedPanel.Visible = true;
                    lockedPanel.DefaultMaterial.Name = "MiniOwned";
                }
                else if (salePanel != null && ProductId > 0) 
                {
                    ProductManager productManager = Program.RootScene.ProductManager;
                    NativePricePackage pricePackage = productManager.GetNativePricePackage(productManager.GetProduct(ProductId).NativePriceId);
                    salePanel.Visible = Program.RootScene.UserInfo.IsHeroSale() && pricePackage.ProductIdAffectedBySale == ProductId;
                }

                // Unowned skins use their material name plus a Locked suffix. The default look
                // uses the hero material unchanged, so DisplayHero must be set whenever SkinData
                // is null.
                contentPanel.DefaultMaterial.Name = SkinData == null ? DisplayHero.TileMaterialName : SkinData.TileMaterialName + "Locked";
            }

            // Owned data with owner id -1 that is not equipped is drawn half transparent.
            if (SkinUserData != null && SkinUserData.EquipmentOwnerId == -1 && !IsEquipped)
            {
                contentPanel.Transparency = 0.5f;
            }
            else
            {
                contentPanel.Transparency = 0;       
            }
        }
    }
}
