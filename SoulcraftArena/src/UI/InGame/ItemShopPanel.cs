/*
 * Runs the in-game item shop screen: a character card with the item list goes in the left panel
 * and an item detail card goes in the right panel. The constructor creates both cards.
 * InitializeCustomElements loads them into the layout, and AssignReferences binds the buy buttons
 * to purchase handlers. When an item is selected, SetItem updates the buy button and the detail
 * card. Purchases go through BuySelectedItem to the character card, and the gold purchase path is
 * kept hidden on every update.
 */
using Delta.UserInterface.Controls;
using Delta.UserInterface.Events;
using Delta.InputSystem.Devices;
using Delta.InputSystem.Buttons;
using Delta.InputSystem;
using Delta.InputSystem.interfaces;
using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.UI.Cards;
using Delta.UserInterface.Base;

namespace SoulcraftArena.UI.InGame
{
    public class ItemShopPanel : IngamePanel
    {
        #region Variables

        /// <summary>
        /// Chooses whether SetItem shows the buy button, so a subclass or caller can offer browsing
        /// only.
        /// </summary>
        public bool ShowBuyItemButton;

        private Panel leftPanel;
        private Panel rightPanel;

        private InGameCharacterCard characterCard;
        private ItemDetailsCard itemDetailCard;

        protected Button buyButton;
        protected Button goldBuyButton;

        private Panel buyControlHint;
        private Panel goldBuyControlHint;

        #endregion

        #region Properties

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;

                // Only showing the panel updates the card and its content; hiding the panel leaves
                // the card's own visibility unchanged.
                if (Visible)
                {
                    if (characterCard != null)
                    {
                        characterCard.Visible = value;
                    }

                    UpdatePageContent();
                }
            }
        }

        #endregion

        public ItemShopPanel() : this(false)
        {
        }

        public ItemShopPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "Shop";
            HandleInput = true;

            // Both cards are built from content and are loaded later in InitializeCustomElements,
            // before base initialization runs.
            characterCard = new InGameCharacterCard(true);
            itemDetailCard = new ItemDetailsCard(true);

            ShowBuyItemButton = true;
        }

        public void BuySelectedItem(bool forGold)
        {
            if (characterCard != null)
            {
                characterCard.BuySelectedItem(forGold);
            }
        }

        public override void InitializeCustomElements()
        {
            if (characterCard != null)
            {
                characterCard.Load();
                characterCard.InitializeCustomElements();

                characterCard.OnItemChanged = itemDetailCard.SetItem;
                characterCard.OnItemChanged = SetItem;

                // The cards are added to the "LeftPanel" and "RightPanel" children, so those
                // children must exist in the "Shop" content.
                GetChild<Panel>("LeftPanel", true).Add(characterCard);
            }

            if (itemDetailCard != null)
            {
                itemDetailCard.Load();
                itemDetailCard.InitializeCustomElements();

                GetChild<Panel>("RightPanel", true).Add(itemDetailCard);
            }

            base.InitializeCustomElements();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            this.leftPanel = GetChild<Panel>("LeftPanel", true);
            // The left panel takes input for item selection, while the right detail panel is set
            // to ignore input.
            this.leftPanel.Dynamic = true;
            this.leftPanel.HandleInput = true;

            this.rightPanel = GetChild<Panel>("RightPanel", true);
            this.rightPanel.Dynamic = true;
            this.rightPanel.HandleInput = false;

            this.buyButton = GetChild<Button>("BuyButton", true);
            // Existing handlers are removed first, so Released calls only this panel's purchase
            // handler, even if the buttons come from content with handlers already attached.
            this.buyButton.RemoveAllEventHandlers();
            this.buyButton.Released += OnBuyItem;

            this.goldBuyButton = GetChild<Button>("GoldBuyButton", true);
            this.goldBuyButton.RemoveAllEventHandlers();
            this.goldBuyButton.Released += OnGoldBuyItem;
            // The gold buy button and both key hints start hidden, and UpdateControl hides the
            // gold button and its hint again on every update.
            this.goldBuyButton.Visible = false;

            this.buyControlHint = GetChild<Panel>("BuyKey", true);
            this.buyControlHint.Visible = false;

            this.goldBuyControlHint = GetChild<Panel>("GoldBuyKey", true);
            this.goldBuyControlHint.Visible = false;
        }

        /// <summary>
        /// A normal buy passes false and a gold buy passes true; both go to the character card's
        /// purchase of the selected item.
        /// </summary>
        public virtual void OnBuyItem(BaseControl sender)
        {
            BuySelectedItem(false);
        }

        public virtual void OnGoldBuyItem(BaseControl sender)
        {
            BuySelectedItem(true);
        }

        public void UpdatePageContent()
        {
            if (this.characterCard != null)
            {
                this.characterCard.UpdatePageContent();
            }
        }

        /// <summary>
        /// Does nothing until AssignReferences has set buyButton. The button is enabled when the
        /// user's gold is at least the item's GoldNeededForUpgrade, while its label shows
        /// InGameSoulPrice; the tile is also passed to the detail card.
        /// </summary>
        public virtual void SetItem(ItemTile itemTile)
        {
            if (this.buyButton != null)
            {
                this.buyButton.Visible = this.ShowBuyItemButton;
                this.buyButton.Enable = Program.RootScene.UserInfo.Gold >= itemTile.Item.GoldNeededForUpgrade;
                this.buyButton.ButtonLabel.Text = Localization.Get("button_buy_num", itemTile.Item.InGameSoulPrice.ToString());
                this.goldBuyButton.ButtonLabel.Text = Localization.Get("button_buy_num", itemTile.Item.GoldNeededForUpgrade.ToString());
                this.goldBuyButton.Visible = false;
                this.itemDetailCard.SetItem(itemTile);
            }
        }

        protected override void UpdateControl()
        {
            // The buy key hint only shows for a full gamepad, not a micro gamepad or another
            // device.
            buyControlHint.Visible = Input.ActiveDevice == DeviceType.Gamepad && !Input.GamePad.IsMicroGamePad;

            goldBuyControlHint.Visible = false;

            if (this.goldBuyButton != null && this.goldBuyButton.Visible)
            {
                this.goldBuyButton.Visible = false;
            }
        }
    }
}
