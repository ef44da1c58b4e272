/*
 * Turns a page type into a selectable tile picture. Assigning SettingPageType first hides the sale
 * badge. It then compares the type against a fixed chain of page classes and writes the matching
 * material name onto the content panel. Only the heroes page can show the sale badge again.
 * UseAlternativePicture is read only inside that setter, so it must be set before the page type.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using System;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages.MainPages;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class SettingTile : BaseTile
    {
        private Type settingPageType;
        /// <summary>
        /// Consulted only for BundleShopPage, and only when SettingPageType is assigned. Changing
        /// it later has no effect until the page type is assigned again.
        /// </summary>
        public bool UseAlternativePicture { get; set; }

        public Type SettingPageType
        {
            get { return settingPageType; }
            set 
            {
                settingPageType = value;

                // Reset first so that a tile reused for another page does not keep the heroes sale
                // badge.
                if (salePanel != null)
                {
                    salePanel.Visible = false;
                }

                // contentPanel is dereferenced without a check, so assign the page type only after
                // the base tile has created it. A type that is not in this chain keeps whatever
                // material the panel had before.
                if (value == typeof(ProgressPage))
                {
                    contentPanel.DefaultMaterial.Name = "Progress";
                }
                else if (value == typeof(AccountPage))
                {
                    contentPanel.DefaultMaterial.Name = "Account";
                }
                else if (value == typeof(AudioSettingsPage))
                {
                    contentPanel.DefaultMaterial.Name = "Audio";
                }
                else if (value == typeof(VideoSettingsPage))
                {
                    contentPanel.DefaultMaterial.Name = "Video";
                }
                else if (value == typeof(ControlSettingsPage))
                {
                    contentPanel.DefaultMaterial.Name = "Controls";
                }
                else if (value == typeof(CreditsPage))
                {
                    contentPanel.DefaultMaterial.Name = "Credits";
                }
                else if (value == typeof(ItemPacksPage))
                {
                    contentPanel.DefaultMaterial.Name = "ItemcardpackLargePreview";
                }
                else if (value == typeof(IngameInterfacePage))
                {
                    contentPanel.DefaultMaterial.Name = "Interface";
                }
                else if (value == typeof(HeroesCustomizePage))
                {
                    contentPanel.DefaultMaterial.Name = "ProgressChestOpen";
                }
                else if (value == typeof(BundleShopPage))
                {
                    contentPanel.DefaultMaterial.Name = UseAlternativePicture ? "IngameblockCharfacePlagueMageFireLocked" : "Bundles";
                }
                else if (value == typeof(HeroesPage))
                {
                    contentPanel.DefaultMaterial.Name = "Heroes";

                    // All three conditions must hold: a sale panel exists, the user's hero sale is
                    // active, and price package 1 reports a positive affected product id.
                    if (salePanel != null &&
                        Program.RootScene.UserInfo.IsHeroSale() &&
                        Program.RootScene.ProductManager.GetNativePricePackage(1).ProductIdAffectedBySale > 0)
                    {
                        salePanel.Visible = true;
                    }
                }
                else if (value == typeof(ItemsPage))
                {
                    contentPanel.DefaultMaterial.Name = "ItemIconDmg1";
                }
                else if (value == typeof(VideoPage))
                {
                    contentPanel.DefaultMaterial.Name = "Tutorial";
                }
                else if (value == typeof(ServerSelectionPage))
                {
                    contentPanel.DefaultMaterial.Name = "Server";
                }
                else if (value == typeof(DonationPage))
                {
                    contentPanel.DefaultMaterial.Name = "Donate";
                }
            }
        }

        public SettingTile()
            : this(false)
        {
        }

        public SettingTile(bool constructFromContent)
            : base(constructFromContent)
        {
            // Input and selection are enabled so the tile can be picked.
            HandleInput = true;
            Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // Made visible here so that the picture set by SettingPageType can show.
            contentPanel.Visible = true;
        }
    }
}
