/*
 * Shows a purchasable or equipped item in the equipment UI. SetItem loads an ItemData, fills its
 * level and stacks from the user info and writes the price and stack texts. UpdateInGameState
 * switches the tile between buyable and already held during a match. The IsAffordable and IsOwned
 * setters trigger UpdateAffordable and UpdateEquipmentState, so the order in which they are
 * assigned matters.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class ItemTile : BaseEquipmentTile
    {
        private static readonly Color ActiveSoulColor = new Color(0f, 1f, 0.6862745f);

        private static readonly Color InactiveSoulColor = new Color(0.5f, 0.5f, 0.5f);

        #region Fields

        public ItemData Item;

        public int ItemOwnerId;

        public int ItemSlot;

        private bool isAffordable;

        private bool isOwned;

        #endregion

        #region Properties

        public bool IsAffordable
        {
            get
            {
                return this.isAffordable;
            }
            set
            {
                this.isAffordable = value;
                this.UpdateAffordable();
            }
        }

        public bool IsOwned
        {
            get
            {
                return this.isOwned;
            }
            set
            {
                this.isOwned = value;
                this.UpdateEquipmentState();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTile"/> class.
        /// </summary>
        public ItemTile()
            : this(false)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public ItemTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.ItemOwnerId = -1;
        }
        #endregion

        #region Methods

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
        }

        public void UpdateInGameState(ItemData ownedPlayerItem)
        {
            if (ownedPlayerItem == null)
            {
                this.priceLabel.Visible = true;

                BasePlayer ownPlayer = MultiplayerSystem.Instance.OwnCharacter;
                // Affordable means the own player exists and has at least the item's soul price,
                // so with no own character the tile shows as unaffordable. Item must already be
                // set, because its price is read here.
                this.IsAffordable = ownPlayer != null && !(ownPlayer.Souls < this.Item.InGameSoulPrice);

                // IsEquipped is assigned before IsOwned because the IsOwned setter runs
                // UpdateEquipmentState, which then sees the new equipped flag. The panel and label
                // settings after it are the last writes this method makes.
                this.IsEquipped = false;
                this.IsOwned = true;
                this.notOwnedPanel.Visible = true;
                this.soulsPanel.Visible = true;
                this.soulsPanel.DefaultMaterial.BlendColor = Color.White;
                this.priceLabel.Visible = true;
                this.numberLabel.Visible = true;
                this.numberLabel.FontColor = ActiveSoulColor;
            }
            else
            {
                // A held item shows its price greyed out: the price label is hidden and the stack
                // text uses the inactive color.
                this.IsEquipped = true;
                this.IsOwned = true;
                this.notOwnedPanel.Visible = true;
                this.soulsPanel.Visible = true;
                this.soulsPanel.DefaultMaterial.BlendColor = Color.Unused;
                this.priceLabel.Visible = false;
                this.numberLabel.Visible = true;
                this.numberLabel.FontColor = InactiveSoulColor;
            }
        }

        /// <summary>
        /// The IsAffordable setter also runs this method. An affordable tile gets a lighter cover
        /// on the not-owned panel (alpha 0.4) than an unaffordable one (alpha 0.8).
        /// </summary>
        public void UpdateAffordable()
        {
            if (this.IsAffordable)
            {
                this.priceLabel.FontColor = ActiveSoulColor;
                this.soulsPanel.DefaultMaterial.Name = "IngameblockSoulprice";
                this.notOwnedPanel.DefaultMaterial.BlendColor = new Color(1f, 1f, 1f, 0.4f);
            }
            else
            {
                this.priceLabel.FontColor = InactiveSoulColor;
                this.soulsPanel.DefaultMaterial.Name = "IngameblockSoulpriceGrey";
                this.notOwnedPanel.DefaultMaterial.BlendColor = new Color(1f, 1f, 1f, 0.8f);
            }
        }

        public void SetItem(ItemData setItem)
        {
            this.SetItem(setItem, -1);
        }

        public void SetItem(ItemData setItem, int slotNumber)
        {
            this.Item = setItem;
            this.ItemSlot = slotNumber;

            // A null item only clears Item and stores the slot, so the panels and texts keep what
            // the previous item set.
            if (this.Item != null)
            {
                // Level and stacks are filled in before the texts below read CurrentLevel and the
                // stack fields.
                Program.RootScene.UserInfo.FillItemDataLevelAndStacks(this.Item);
                contentPanel.DefaultMaterial.Name = this.Item.Material.Name;

                contentPanel.Enable = true;
                this.notOwnedPanel.Visible = true;
                // The not-owned cover starts fully transparent and stays so until UpdateAffordable
                // sets a visible alpha.
                this.notOwnedPanel.DefaultMaterial.BlendColor = new Color(1f, 1f, 1f, 0f);
                this.soulsPanel.Visible = true;
                this.priceLabel.Visible = true;
                this.priceLabel.FontColor = InactiveSoulColor;
                this.numberLabel.Visible = true;
                this.numberLabel.FontColor = Color.LightGrey;
                this.numberLabel.Size = new Size(0.0966797f, this.numberLabel.Size.Height);
                this.numberLabel.Margin = new Delta.UserInterface.LayoutProperties.Margin(0.00029592804f, 0.001953125f, 0f, 0f);
                // The stack text and the level share one label, separated by spaces. For example,
                // a StacksNeededText of 3/5 and level 2 give 3/5       (2).
                this.numberLabel.Text = this.Item.StacksNeededText + "       (" + this.Item.CurrentLevel + ")";

                this.priceLabel.Text = this.Item.InGameSoulPrice.ToString();

                // Reaching the required stacks turns the text to the active color, so 5 of 5
                // stacks shows active while 4 of 5 stays inactive. Either color replaces the light
                // grey set above.
                if (this.Item.CurrentStacksTillNextNexel >= this.Item.StacksRequiredTillNextLevel)
                {
                    this.numberLabel.FontColor = ActiveSoulColor;
                }
                else
                {
                    this.numberLabel.FontColor = InactiveSoulColor;
                }

                this.UpdateEquipmentState();
            }
        }
        #endregion
    }
}
