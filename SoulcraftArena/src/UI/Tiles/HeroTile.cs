using System;
using Delta.Engine.ServiceLocation;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;
using Delta.UserInterface.Controls;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class HeroTile : BaseTile, IComparable<BaseControl>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the hero data.
        /// </summary>
        /// <value>
        /// The hero data.
        /// </value>
        public HeroData HeroData { get; set; }

        /// <summary>
        /// Gets or sets the hero.
        /// </summary>
        /// <value>
        /// The hero.
        /// </value>
        public CharacterData Character { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        /// <value>
        /// The product id.
        /// </value>
        public int ProductId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked
        {
            // A hero without character data is locked, whatever IsOwned says.
            get
            {
                return this.Character == null;
            }
        }

        /// <summary>
        /// Gets the order id.
        /// </summary>
        /// <value>
        /// The order id.
        /// </value>
        public int OrderId
        {
            get
            {
                if (HeroData == null)
                {
                    return 0;
                }

                return this.HeroData.OrderId;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is owned.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is owned; otherwise, <c>false</c>.
        /// </value>
        public bool IsOwned { get; set; }

        /// <summary>
        /// Gets or sets the expire time (UTC) of the free hero.
        /// </summary>
        /// <value>
        /// The expire time.
        /// </value>
        public DateTime ExpireTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ingame blocked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ingame blocked]; otherwise, <c>false</c>.
        /// </value>
        public bool IngameBlocked
        {
            get
            {
                return this.ingameBlocked;
            }
            // Sets the tint straight away, so contentPanel must already be assigned: red when
            // blocked, white otherwise.
            set
            {
                this.ingameBlocked = value;
                contentPanel.DefaultMaterial.BlendColor = this.ingameBlocked ? Color.Red : Color.White;
            }
        }

        #endregion

        #region Fields

        private bool ingameBlocked;

        public bool IsFilterTypeAll;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HeroTile"/> class.
        /// </summary>
        public HeroTile()
            : this(false)
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeroTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public HeroTile(bool constructFromContent)
            : base(constructFromContent)
        {
            Selectable = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the hero.
        /// </summary>
        public void UpdateHero()
        {
            // Does nothing until references are assigned; otherwise it resets all overlays and the
            // blocked tint first.
            if (contentPanel != null)
            {
                contentPanel.Visible = true;
                priceLabel.Visible = false;
                numberLabel.Visible = false;
                lockedPanel.Visible = false;
                this.IngameBlocked = false;

                if (salePanel != null)
                {
                    salePanel.Visible = false;
                }

                if (!IsLocked)
                {
                    // Owned heroes show their skin art if they have one, otherwise the hero art,
                    // plus the level in brackets.
                    if (IsOwned)
                    {
                        if (Character != null && Character.SkinData != null)
                        {
                            contentPanel.DefaultMaterial.Name = Character.SkinData.TileMaterialName;
                        }
                        else if (HeroData != null)
                        {
                            contentPanel.DefaultMaterial.Name = HeroData.TileMaterialName;
                        }

                        this.cooldownLabel.Visible = true;
                        // Character is non-null here because IsLocked is false.
                        this.cooldownLabel.Text = "(" + Character.HeroLevelDisplay + ")";
                        this.cooldownLabel.FontColor = Color.White;
                    }
                    else
                    {
                        // Unlocked but not owned is a free hero: the "Free" art variant and the
                        // time left until ExpireTime (UTC).
                        if (HeroData != null)
                        {
                            contentPanel.DefaultMaterial.Name = HeroData.TileMaterialName + "Free";
                        }

                        this.cooldownLabel.Visible = true;
                        this.cooldownLabel.Text = DateTimeHelper.ToShortString(this.ExpireTime - DateTime.UtcNow);
                    }
                }
                else
                {
                    // Locked heroes show the sale badge only when they have a product id above 0
                    // and a hero sale covers it.
                    if (this.salePanel != null && this.ProductId > 0)
                    {
                        ProductManager productManager = Program.RootScene.ProductManager;
                        NativePricePackage nativePricePackage = productManager.GetNativePricePackage(productManager.GetProduct(this.ProductId).NativePriceId);

                        salePanel.Visible = Program.RootScene.UserInfo.IsHeroSale() && nativePricePackage.ProductIdAffectedBySale == this.ProductId;
                    }

                    if (HeroData != null)
                    {
                        contentPanel.DefaultMaterial.Name = HeroData.TileMaterialName + "Locked";
                    }
                }
            }
        }

        /// <summary>
        /// Sort order: owned heroes first, by highest level (or OrderId if either lacks a
        /// character), then unlocked free heroes by earliest expiry, then locked heroes by OrderId.
        /// </summary>
        public int CompareTo(BaseControl other)
        {
            HeroTile heroTile = other as HeroTile;
            if (heroTile == null)
            {
                // Non-hero controls fall back to the base ordering.
                return base.CompareTo(other);
            }

            if (this.IsOwned != heroTile.IsOwned)
            {
                return this.IsOwned ? -1 : 1;
            }

            if (this.IsOwned)
            {
                if (this.Character != null && heroTile.Character != null)
                {
                    // Arguments are swapped so a higher level sorts first.
                    return heroTile.Character.ReachedHeroLevel.CompareTo(this.Character.ReachedHeroLevel);
                }
                else
                {
                    return this.OrderId.CompareTo(heroTile.OrderId);
                }
            }

            if (this.IsLocked != heroTile.IsLocked)
            {
                return this.IsLocked ? 1 : -1;
            }

            if (this.IsLocked)
            {
                return this.OrderId.CompareTo(heroTile.OrderId);
            }
            else
            {
                return this.ExpireTime.CompareTo(heroTile.ExpireTime);
            }
        }

        /// <summary>
        /// Only free heroes need a per-frame refresh of their countdown.
        /// </summary>
        protected override void Tick()
        {
            base.Tick();
            if (!this.IsLocked && !this.IsOwned)
            {
                this.cooldownLabel.Text = DateTimeHelper.ToShortString(this.ExpireTime - DateTime.UtcNow);
            }
        }

        #endregion
    }
}
