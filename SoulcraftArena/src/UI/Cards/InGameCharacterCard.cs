/*
 * Shows the player's own character during a match as a shop of item tiles that can be selected and
 * bought with souls, plus an auto-buy toggle. AssignReferences captures the own character and
 * wires the checkbox and its caption label. UpdatePageContent then fills the tiles from the
 * character's item deck, refreshes owned states and applies stick selection. Tick and
 * UpdateControl repeat the affordability, ownership, selection and gamepad checks on every update.
 * Selecting a tile goes through OnItemSelected, which raises OnItemChanged, and both buy paths end
 * in TryBuyItem followed by a full page refresh.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Engine;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Tiles;
using Delta;
using Delta.Engine;
using Delta.Rendering;
using Delta.Graphics;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class InGameCharacterCard : BaseCharacterCard
    {
        #region Delegates

        public delegate void ItemChangedDelegate(ItemTile newItemTile);
        /// <summary>
        /// Raised with the newly selected tile; OnItemSelected only moves the selection while at
        /// least one handler is attached.
        /// </summary>
        public ItemChangedDelegate OnItemChanged;

        #endregion
        
        private CheckBox autoBuyCheckbox;

        /// <summary>
        /// Own character captured in AssignReferences; when it is null, UpdatePageContent does
        /// nothing and every tile counts as affordable.
        /// </summary>
        private BasePlayer player;


        public InGameCharacterCard() : this(false)
        {
        }

        public InGameCharacterCard(bool constructFromContent) : base(constructFromContent)
        {
            contentName = "CharacterOverviewCard";
            HandleInput = true;
            
            //We only use 12 items instead of the preferred 15
            selectedItemIndex = 0;
        }


        public override void AssignReferences()
        {
            base.AssignReferences();

            player = MultiplayerSystem.Instance.OwnCharacter;

            // The titan panel is hidden and set to ignore input, so it takes no clicks while the
            // shop is shown.
            if (titanPanel != null)
            {
                titanPanel.Visible = false;
                titanPanel.HandleInput = false;
                titanPanel.IgnoreInput = true;
            }

            if (autoBuyPanel != null)
            {
                autoBuyPanel.Visible = true;
                autoBuyPanel.Enable = true;
            }

            autoBuyCheckbox = GetChild<CheckBox>("AutoBuyCheckBox", true);
            if (autoBuyCheckbox != null)
            {
                // Clearing existing handlers before subscribing keeps repeated AssignReferences
                // calls from attaching OnChangeAutoBuy more than once.
                autoBuyCheckbox.RemoveAllEventHandlers();
                autoBuyCheckbox.Changed += OnChangeAutoBuy;
                // The checkbox's own label is hidden and ignores input, so the separate
                // AutoBuyLabel acts as the visible, clickable caption.
                autoBuyCheckbox.CheckboxButton.ButtonLabel.Visible = false;
                autoBuyCheckbox.CheckboxButton.ButtonLabel.HandleInput = false;
                autoBuyCheckbox.CheckboxButton.ButtonLabel.IgnoreInput = true;
                autoBuyCheckbox.CheckboxButton.Visible = true;
            }

            GetChild<Label>("AutoBuyLabel", true).Released += OnAutoBuyLabelClicked;
        }

        /// <summary>
        /// Clicking the caption toggles the checkbox just as clicking the box would.
        /// </summary>
        private void OnAutoBuyLabelClicked(BaseControl sender)
        {
            autoBuyCheckbox.IsChecked = !autoBuyCheckbox.IsChecked;
        }

        private void OnChangeAutoBuy(BaseControl sender, bool value)
        {
            // Stores the toggle in the global setup, where UpdatePageContent reads it back on each
            // refresh.
            Setup.AutoUpgradeItems = value;
        }


        /// <summary>
        /// The current tile is always deactivated first; a new index is taken from the sender's
        /// ItemSlot, and its tile activated, only when a handler is attached and the sender is an
        /// ItemTile, so ItemSlot must be a valid index into itemTiles.
        /// </summary>
        private void OnItemSelected(BaseControl sender)
        {
            //Unselect previous selected tile
            itemTiles[selectedItemIndex].Active = false;

            if (OnItemChanged != null)
            {
                //Update index of the selected tile
                ItemTile tile = sender as ItemTile;
                if (tile != null)
                {
                    selectedItemIndex = tile.ItemSlot;

                    itemTiles[selectedItemIndex].Active = true;
                    OnItemChanged(tile);
                }
            }
        }

        
        public override void UpdatePageContent()
        {
            string wideMaterialName = "";

            if ((player != null))
            {
                autoBuyCheckbox.SetChecked(Setup.AutoUpgradeItems);

                wideMaterialName = player.CharacterData.HeroData.WideTileMaterialName;

                // Order matters: FillItems creates any missing tiles and sets their items before
                // the owned-state pass and the stick selection touch them.
                FillItems(player.CharacterData.CharacterItemDeck);
                UpdateInGameStatesOfItems();
                UpdateSelection();
            }

            // The hero's wide tile material replaces the character panel's background only when a
            // player was found and supplied a name.
            if (wideMaterialName != "")
            {
                characterPanel.DefaultMaterial.Name = wideMaterialName;
            }
        }

        protected override void Tick()
        {
            base.Tick();

            //Check whether items are affordable
            for (int i = 0; i < EquipmentManager.MaxEquipableItems; i++)
            {
                // A tile is affordable when the player has at least its soul price; for example
                // 100 souls against a price of 120 marks it unaffordable, while 120 against 120 is
                // affordable.
                if (itemTiles[i] != null)
                    itemTiles[i].IsAffordable = player == null || !(player.Souls < itemTiles[i].Item.InGameSoulPrice);
            }

            // The gamepad Y button toggles auto-buy.
            if (Input.ActiveDevice == DeviceType.GamePad && Input.GamePad.GetState(GamePadButton.Y) == InputState.Pressed)
            {
                autoBuyCheckbox.IsChecked = !autoBuyCheckbox.IsChecked;
            }
        }

        protected override void FillItems(IList<ItemData> itemDeck)
        {
            Dictionary<int, ItemData> ownedItems = MultiplayerSystem.Instance.OwnCharacter.OwnedItems;
            ItemTile firstFilledSlot = null;

            //Fill item tiles
            for (int i = 0; i < EquipmentManager.MaxEquipableItems; i++)
            {
                // The deck is indexed by slot for every equipable slot, so it must hold at least
                // MaxEquipableItems entries.
                ItemData item = itemDeck[i];
                
                // Tiles are built once and reused; a new tile is loaded, replaces whatever its
                // slot panel held, and gets handlers for selecting on release and buying on
                // double-click.
                if (itemTiles[i] == null)
                {
                    itemTiles[i] = new ItemTile(true);
                    itemTiles[i].Load();
                    itemTiles[i].AssignReferences();
                    itemTiles[i].InitializeCustomElements();
                    itemPanels[i].RemoveAll();
                    itemPanels[i].RemoveAllEventHandlers();
                    itemPanels[i].Add(itemTiles[i]);

                    itemTiles[i].Released += OnItemSelected;
                    itemTiles[i].DoubleClicked += BuySelectedItem;
                }

                // Ownership here is looked up by slot index among the keys of the player's
                // OwnedItems.
                itemTiles[i].IsOwned = player != null && player.OwnedItems.ContainsKey(i);
                itemTiles[i].SetItem(item, i);
                itemTiles[i].IsAffordable = player == null || !(player.Souls < item.InGameSoulPrice);

                // Remembers the first slot the player does not own yet, so after each refresh the
                // cursor lands on the next item to buy; if every slot is owned, slot 0 is selected
                // instead.
                if (firstFilledSlot == null && !itemTiles[i].IsOwned)
                {
                    firstFilledSlot = itemTiles[i];
                }
            }

            if (firstFilledSlot != null)
            {
                OnItemSelected(firstFilledSlot);
            }
            else
            {
                OnItemSelected(itemTiles[0]);
            }
        }

        /// <summary>
        /// For each existing tile, refreshes its equipment state and then passes it the owned item
        /// whose Id matches the tile's item, or null when none matches, found by a linear search
        /// over the owned values.
        /// </summary>
        private void UpdateInGameStatesOfItems()
        {
            //Get owned ebquipment
            Dictionary<int, ItemData> ownedLevelItems = MultiplayerSystem.Instance.OwnCharacter.OwnedItems;

            //Update the tile
            foreach (ItemTile itemTile in itemTiles)
            {
                if (itemTile != null)
                {
                    itemTile.UpdateEquipmentState();

                    //Check whether the item is owned
                    ItemData item = null;
                    foreach (ItemData ownedItem in ownedLevelItems.Values)
                    {
                        if (itemTile.Item.Id == ownedItem.Id)
                        {
                            item = ownedItem;
                            break;
                        }
                    }

                    itemTile.UpdateInGameState(item);
                }
            }
        }

        /// <summary>
        /// Maps the primary movement stick to one of 12 tiles arranged in a circle; nothing changes
        /// while the stick is centered.
        /// </summary>
        private void UpdateSelection()
        {
            //Select item with stick
            Point stick = InputHelper.GetStick(GameStickAction.MovementPrimary);
            if (stick.X != 0 || stick.Y != 0)
            {
                float angle = 0;
                int previousIndex = selectedItemIndex;

                //Calculate angle

                //Calculate angle between palace at (0, 0) and target at (cos(angle), sin(angle))
                //from arc-tangent2 of the target (atan(-x, -y)
                angle = MathHelper.Atan(-stick.X, -stick.Y);

                //Rotate the angle so the tile ranges line up with the stick direction
                angle += 220;

                //Correct 360 degrees mark
                if (angle > 360)
                    angle -= 360;
                // A negative result after the offset is brought back into the 0 to 360 range.
                if (angle < 0)
                    angle += 360;

                //Get selected item index
                for (int i = 0; i < 12; i++)
                {
                    // The code treats the angle as degrees: after the 220 offset and wrap, each
                    // tile owns a 30-degree sector, so an Atan result of 200 becomes 420, wraps to
                    // 60 and selects tile 2 (60 up to 90).
                    float tileAngleStart = i * 30;

                    if (angle >= tileAngleStart && angle < tileAngleStart + 30)
                    {
                        selectedItemIndex = i;
                        break;
                    }
                }
                // /Calculate angle

                if (selectedItemIndex != previousIndex && itemTiles[selectedItemIndex] != null)
                {
                    //Unselect previous tile
                    itemTiles[previousIndex].Active = false;
                    //Select new tile
                    OnItemSelected(itemTiles[selectedItemIndex]);
                }
            }

            // /Select item with stick
        }

        /// <summary>
        /// Runs on each control update: syncs the auto-buy box, refreshes owned states and stick
        /// selection, buys on the A button, and shows the control hint panels only for a regular
        /// gamepad.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (player != null)
            {
                // On a micro gamepad the box is displayed as checked whatever the stored setting
                // is.
                autoBuyCheckbox.SetChecked(Setup.AutoUpgradeItems || Input.GamePad.IsMicroGamePad);
            }

            UpdateInGameStatesOfItems();
            UpdateSelection();
            
            //Buy selected item
            if (Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed)
            {
                BuySelectedItem(false);
            }

            //Update app button panels
            foreach (Panel panel in controlHintPanels)
            {
                panel.Visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
            }
        }


        /// <summary>
        /// Double-click handler: selects the clicked tile first so the purchase targets it rather
        /// than the previous selection.
        /// </summary>
        public void BuySelectedItem(BaseControl sender)
        {
            //Update item
            if (sender is ItemTile)
                OnItemSelected(sender);

            //Buy item
            BuySelectedItem(false);
        }

        /// <summary>
        /// Attempts the purchase for the selected slot, passing forGold through to TryBuyItem, then
        /// rebuilds the page so ownership, affordability and selection reflect the result.
        /// </summary>
        public void BuySelectedItem(bool forGold)
        {
            //Buy item
            MultiplayerSystem.Instance.OwnCharacter.TryBuyItem(selectedItemIndex, forGold);
            UpdatePageContent();
        }
    }
}
