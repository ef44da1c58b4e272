/*
 * Shows a gold pack from the shop. UpdateGoldPack takes a product id, uses the product manager and
 * the user's sale flags to decide whether the sale badge shows, and maps the id to a tile
 * material, a large card picture and a bonus percentage. The sale check runs before the content
 * panel check, so a tile with a sale panel but no content panel still gets its badge while its
 * picture and bonus stay unchanged.
 */
using Delta.Engine.ServiceLocation;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing.Shop;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class GoldPackTile : BaseTile
    {
        #region Properties

        /// <summary>
        /// Both ids map to the same pack visuals and the same bonus in UpdateGoldPack.
        /// </summary>
        public const int GoldPackFive100DollarsProductId = 62;
        public const int GoldPackFive100DollarsProductAlternateId = 61;

        public int ProductId { get; private set; }

        /// <summary>
        /// Gets the name of the large card picture.
        /// </summary>
        /// <value>
        /// The name of the large card picture.
        /// </value>
        public string LargeCardPictureName { get; private set; }

        public int BonusPercentage { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="GoldPackTile"/> class.
        /// </summary>
        public GoldPackTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GoldPackTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public GoldPackTile(bool constructFromContent)
            : base(constructFromContent)
        {
            Selectable = true;
            // Starts as an empty string rather than null, so readers get a string before the first
            // update.
            this.LargeCardPictureName = "";
        }
        #endregion

        #region Methods

        public void UpdateGoldPack(int productId)
        {
            ProductId = productId;
            if (salePanel != null)
            {
                ProductManager productManager = Program.RootScene.ProductManager;
                Product product = productManager.GetProduct(ProductId);
                NativePricePackage nativePricePackage = productManager.GetNativePricePackage(product.NativePriceId);
                // The badge shows when a hero sale is active and this id is the one the price
                // package marks as affected, or on a double gold day for any product of the gold
                // pack purchase type.
                salePanel.Visible = (Program.RootScene.UserInfo.IsHeroSale() && nativePricePackage.ProductIdAffectedBySale == ProductId) ||
                                    (Program.RootScene.UserInfo.IsDoubleGoldDay() && product.PurchaseType == PurchaseType.GoldPack);
            }

            if (contentPanel == null)
            {
                return;
            }

            contentPanel.Visible = true;

            switch (ProductId)
            {
                case 43:
                    contentPanel.DefaultMaterial.Name = "GoldpackOne";
                    this.LargeCardPictureName = "LargepicGoldpackOne";
                    this.BonusPercentage = 0;
                    break;
                case 44:
                    contentPanel.DefaultMaterial.Name = "GoldpackTwo";
                    
                    this.LargeCardPictureName = "LargepicGoldpackTwo";
                    this.BonusPercentage = 30;
                    break;
                case 45:
                    contentPanel.DefaultMaterial.Name = "GoldpackThree";
                    
                    this.LargeCardPictureName = "LargepicGoldpackThree";
                    this.BonusPercentage = 60;
                    break;
                case 46:
                    contentPanel.DefaultMaterial.Name = "GoldpackFour";
                    
                    this.LargeCardPictureName = "LargepicGoldpackFour";
                    this.BonusPercentage = 90;
                    break;
                case GoldPackFive100DollarsProductAlternateId:
                case GoldPackFive100DollarsProductId:
                    contentPanel.DefaultMaterial.Name = "GoldpackFour";
                    // Only these two ids enlarge the content panel, and the other ids do not reset
                    // the scale.
                    contentPanel.Scale = 1.2f;
                    this.LargeCardPictureName = "LargepicGoldpackFour";
                    this.BonusPercentage = 150;
                    break;
                // An unknown id leaves the material, the large picture and the bonus from the
                // previous call in place.
                default:
                    break;
            }

            // A visible sale adds a flat 100 points, so id 44 on sale yields 30 + 100 = 130
            // percent.
            if (salePanel != null && salePanel.Visible)
            {
                BonusPercentage += 100;
            }
        }
        #endregion
    }
}
