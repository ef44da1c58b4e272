/*
 * Shows the name, status line and sale badge under the selected hero, titan or skin model, and
 * flags when the player is pressing on the model. Each Update method fills the labels once from a
 * tile or from data, and stores ownership, lock state and the hero's localized functional name.
 * Tick then rebuilds the bottom text every frame from those fields and the character's expiry
 * time. It also sets the parent page's PlayVariantIdleAnimation flag while a touch or the left
 * mouse button is held inside the card. AssignReferences must run before any Update call, since
 * those methods use the label fields directly.
 */
using System;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class ModelViewCard : Panel
    {
        private Label TopLabel;
        private Label MiddleLabel;
        private Label BottomLabel;
        private Label OwnedLabel;
        private Panel OwnedPanel;

        /// <summary>
        /// These setters ignore values until AssignReferences has found the labels.
        /// </summary>
        public string TopText { set { if (TopLabel != null) { TopLabel.Text = value; } } }
        public string MiddleText { set { if (MiddleLabel != null) {MiddleLabel.Text = value; } } }
        public string BottomText { set { if (BottomLabel != null) {BottomLabel.Text = value; } } }

        private HeroTile heroTile;
        private HeroData heroData;
        private SkinData skinData;
        private CharacterData characterData;

        /// <summary>
        /// Localized functional name set by the hero update and read by Tick for the bottom text;
        /// it stays empty until a hero has been shown.
        /// </summary>
        private string heroFunctionalName;

        /// <summary>
        /// IsOwned and IsLocked decide which bottom text Tick writes each frame.
        /// </summary>
        public bool IsOwned { get; set; }
        public bool IsLocked { get; set; }

        private Panel salePanel;
        
        private Label saleNumberLabel;
        public string SaleNumberText { set { if (saleNumberLabel != null) { saleNumberLabel.Text = value; } } }

        public bool SaleVisible { set { if (salePanel != null) { salePanel.Visible = value; } } }

        public ModelViewCard()
            : this(false)
        { }

        public ModelViewCard(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "ModelViewCard";
            heroFunctionalName = "";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            TopLabel = GetChild<Label>("TopLabel", true);
            MiddleLabel = GetChild<Label>("MiddleLabel", true);
            BottomLabel = GetChild<Label>("BottomLabel", true);
            OwnedLabel = GetChild<Label>("OwnedLabel", true);
            OwnedPanel = GetChild<Panel>("OwnedPanel", true);
            salePanel = GetChild<Panel>("SalePanel", true);
            saleNumberLabel = GetChild<Label>("SaleNumber", true);

            // Only the middle label starts visible; the update methods switch the others on as
            // needed.
            TopLabel.Visible = false;
            BottomLabel.Visible = false;
            OwnedLabel.Visible = false;
            OwnedPanel.Visible = false;
        }

        /// <summary>
        /// Names the hero by its skin when one is set, otherwise by the hero itself. An owned hero
        /// with character data also gets level and progress: name X, HeroLevelDisplay 5 and
        /// NextHeroLevelPercentage 40 give "X (5) +40%".
        /// </summary>
        private void UpdateHero()
        {
            MiddleText = Delta.UserInterface.I18n.Localization.Get(skinData != null ? skinData.NameLocaIdentifier : heroData.NameLocaIdentifier);
            
            if (IsOwned && characterData != null)
            {
                MiddleText = Delta.UserInterface.I18n.Localization.Get(skinData != null ? skinData.NameLocaIdentifier : heroData.NameLocaIdentifier)
                    + " (" + characterData.HeroLevelDisplay + ") " + "+" + characterData.NextHeroLevelPercentage + "%";                
            }

            BottomLabel.FontColor = ColorHelper.TextColor_White;
            BottomLabel.Visible = false;

            TopLabel.Visible = false;
            MiddleLabel.Visible = true;
            BottomLabel.Visible = true;

            BottomLabel.FontColor = ColorHelper.TextColor_LightGreen;
            heroFunctionalName = Delta.UserInterface.I18n.Localization.Get(heroData.HeroFunctionalName);

            // When a tile is known, its ownership and lock state replace the values the caller
            // set.
            if (heroTile != null)
            {
                IsOwned = heroTile.IsOwned;
                IsLocked = heroTile.IsLocked;

                SaleVisible = false;

                // A product id of 0 or less means no product, so the sale badge stays hidden.
                // Otherwise the badge shows only while a hero sale runs and the product's price
                // package names this product as the one on sale; SaleAmount 20 shows "20 %".
                if (heroTile.ProductId > 0)
                {
                    var productManager = Program.RootScene.ProductManager;
                    var heroProduct = productManager.GetProduct(heroTile.ProductId);
                    var nativePricePackage = productManager.GetNativePricePackage(heroProduct.NativePriceId);

                    if (Program.RootScene.UserInfo.IsHeroSale() && nativePricePackage.ProductIdAffectedBySale == heroTile.ProductId)
                    {
                        SaleVisible = true;
                        SaleNumberText = Program.RootScene.UserInfo.SaleAmount + " %";
                    }
                }
            }
        }

        /// <summary>
        /// Takes hero, character and skin from the tile. Without a character the skin is cleared,
        /// so the hero's own name is used.
        /// </summary>
        public void UpdateHero(HeroTile heroTile)
        {
            this.heroTile = heroTile;
            heroData = heroTile.HeroData;
            characterData = heroTile.Character;

            if (heroTile.Character != null)
            {
                skinData = heroTile.Character.SkinData;
            }
            else
            {
                skinData = null;
            }

            IsOwned = heroTile.IsOwned;
            
            UpdateHero();
        }
        
        public void UpdateHero(HeroData setHeroData, SkinData setSkinData, CharacterData character, bool setIsOwned, bool setIsLocked)
        {
            heroData = setHeroData;
            skinData = setSkinData;
            characterData = character;
            IsOwned = setIsOwned;
            IsLocked = setIsLocked;

            UpdateHero();
        }

        /// <summary>
        /// Both tile overloads pass the tile's titan data, user data and product id to the private
        /// UpdateTitan.
        /// </summary>
        public void UpdateTitan(TitanTile tile)
        {
            UpdateTitan(tile.TitanData, tile.TitanUserData, tile.ProductId);
        }

        public void UpdateTitan(TitanDoubleTile tile)
        {
            UpdateTitan(tile.TitanData, tile.TitanUserData, tile.ProductId);
        }

        private void UpdateTitan(TitanData titanData, SoulcraftArenaServerDatatypes.Equipment.UserEquipmentData userData, int productId)
        {
            TopText = "";

            // A titan counts as owned only when user data exists and its EquipmentOwnerId is not
            // -1.
            var owned = userData != null && (userData.EquipmentOwnerId != -1);

            MiddleText = Delta.UserInterface.I18n.Localization.Get(titanData.NameLocaIdentifier);
            
            IsOwned = owned;

            MiddleLabel.Visible = true;
            TopLabel.Visible = false;
            BottomLabel.Visible = false;

            // The badge is hidden first so a previous product's sale does not carry over to this
            // one.
            SaleVisible = false;

            // Uses the same sale check as heroes, including IsHeroSale.
            if (productId > 0)
            {
                var productManager = Program.RootScene.ProductManager;
                var titan = productManager.GetProduct(productId);
                var nativePricePackage = productManager.GetNativePricePackage(titan.NativePriceId);

                if (Program.RootScene.UserInfo.IsHeroSale() && nativePricePackage.ProductIdAffectedBySale == productId)
                {
                    SaleVisible = true;
                    SaleNumberText = Program.RootScene.UserInfo.SaleAmount + " %";
                }
            }
        }

        public void UpdateSkin(SkinTile tile)
        {
            UpdateSkin(tile.SkinData, tile.SkinUserData, tile.ProductId);
        }

        /// <summary>
        /// Works like UpdateTitan, but a null skin shows the localized default skin name.
        /// </summary>
        private void UpdateSkin(SkinData skinData, SoulcraftArenaServerDatatypes.Equipment.UserEquipmentData userData, int productId)
        {
            TopText = "";

            var owned = userData != null && (userData.EquipmentOwnerId != -1);

            MiddleText = skinData == null ? Delta.UserInterface.I18n.Localization.Get("default_skin") : Delta.UserInterface.I18n.Localization.Get(skinData.NameLocaIdentifier);
            
            IsOwned = owned;

            MiddleLabel.Visible = true;
            TopLabel.Visible = false;
            BottomLabel.Visible = false;
            
            SaleVisible = false;

            if (productId > 0)
            {
                var productManager = Program.RootScene.ProductManager;
                var skin = productManager.GetProduct(productId);
                var nativePricePackage = productManager.GetNativePricePackage(skin.NativePriceId);

                if (Program.RootScene.UserInfo.IsHeroSale() && nativePricePackage.ProductIdAffectedBySale == productId)
                {
                    SaleVisible = true;
                    SaleNumberText = Program.RootScene.UserInfo.SaleAmount + " %";
                }
            }
        }

        /// <summary>
        /// Runs every frame, so the free-hero countdown stays current.
        /// </summary>
        protected override void Tick()
        {
            base.Tick();

            var characterData = Program.RootScene.CharacterData;

            // Not owned and not locked means a free hero, and the text adds the time left until
            // CharacterData.ExpireTime. Locked but not owned adds "(upgradeable)"; owned shows the
            // name alone.
            if (!IsLocked && !IsOwned)
            {
                BottomText = heroFunctionalName + " " + Delta.UserInterface.I18n.Localization.Get("free_for",
                    DateTimeHelper.ToShortString(characterData.ExpireTime - DateTime.UtcNow));
            }
            else if (!IsOwned)
            {
                BottomText = heroFunctionalName + " (upgradeable)";
            }
            else
            {
                BottomText = heroFunctionalName;
            }


            var page = Program.RootScene.GetActivePage();

            if (page != null && page.ParentPage != null)
            {
                // The flag is reset each frame and set again only while a press is inside the
                // card, so the animation stops once the press ends or leaves the card.
                page.ParentPage.PlayVariantIdleAnimation = false;

                var containsAnyTouch = false;

                // Only touches in the Down state count, and the first one inside DrawArea is
                // enough.
                foreach (TouchData touchData in Input.Touch.ActiveButtons)
                {
                    if (touchData.InputState == InputState.Down)
                    {
                        if (DrawArea.Intersects(touchData.Position))
                        {
                            containsAnyTouch = true;
                            break;
                        }
                    }
                }

                // detect hero move
                if (containsAnyTouch || (Input.Mouse.GetState(MouseButton.Left) == InputState.Down && DrawArea.Intersects(Input.Mouse.Position)))
                {
                    page.ParentPage.PlayVariantIdleAnimation = true;
                }
            }
        }
    }
}
