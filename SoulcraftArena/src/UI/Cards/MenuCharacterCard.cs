/*
 * Shows the character's equipped items around a central character tile and titan tile, and lets
 * the player move a selection between them by pointer or by direction steps. UpdatePageContent
 * rebuilds both central tiles and refills the item tiles, recording each tile in a 4x4 grid that
 * ChangeSelection walks. Every release, double click or grid step ends in SelectCardElement, which
 * clears the old highlight, marks the chosen tile Active and raises OnSelectionChanged. Swap mode
 * reorders a copy of the item deck. SwapTiles does nothing until ActivateSwapMode has made that
 * copy, and GetReorderedItemList reads the same copy.
 */
using System.Collections.Generic;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class MenuCharacterCard : BaseCharacterCard
    {
        public delegate void SelectionChangedDelegate(BaseTile newTile);
        /// <summary>
        /// Raised from SelectCardElement with the chosen element cast to BaseTile, so handlers get
        /// null when the element is not a BaseTile.
        /// </summary>
        public SelectionChangedDelegate OnSelectionChanged;

        /// <summary>
        /// Showing the card rebuilds its content from the current character data and then selects
        /// the character tile; hiding it only passes the flag to the base.
        /// </summary>
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (!value) return;
                UpdatePageContent();
                OnSelectedItemChanged(characterTile);
            }
        }

        /// <summary>
        /// The tile last marked Active; UpdatePageContent falls back to the character tile when
        /// this is still null.
        /// </summary>
        public BaseControl SelectedElement { get; set; }
        /// <summary>
        /// Cursor into selectableGridElements used by ChangeSelection; after every step both
        /// components lie within 0..3.
        /// </summary>
        private Point selectedGridIndex;

        /// <summary>
        /// Navigation map indexed [x, y]: the item tiles go into the cells FillItems walks, the two
        /// centre cells with y = 1 hold the character tile and the two with y = 2 hold the titan
        /// tile.
        /// </summary>
        private BaseControl[,] selectableGridElements;

        private TitanDoubleTile titanTile;
        private CharacterDoubleTile characterTile;
        private bool isInSwapMode;

        /// <summary>
        /// Working copy of the item deck while swap mode is on; while it is null, SwapTiles returns
        /// at once.
        /// </summary>
        private IList<ItemData> tempItemDeck;

        public MenuCharacterCard()
            : this(false)
        { }

        public MenuCharacterCard(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "CharacterOverviewCard";
            HandleInput = true;
            selectedItemIndex = 0;
            selectedGridIndex = new Point(0, 0);
            selectableGridElements = new BaseControl[4, 4];

            isInSwapMode = false;
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // Stops here while autoBuyPanel is null; everything below uses the card's panels
            // without null checks.
            if (autoBuyPanel == null) return;

            autoBuyPanel.Visible = false;
            selectedItemIndex = 0;

            // A fresh titan tile is cloned on every rebuild, and its handlers are cleared before
            // this card subscribes, so only the two handlers below are attached.
            titanTile = Program.RootScene.GetClonedUIInstance<TitanDoubleTile>();
            titanTile.HandleInput = true;
            titanTile.TitanData = Program.RootScene.CharacterData.TitanData;

            titanTile.TitanUserData = Program.RootScene.CharacterData.TitanUserEquipmentData;
            titanTile.UpdateEquipmentState();
            titanTile.RemoveAllEventHandlers();
            titanTile.Released += OnSelectedItemChanged;
            titanTile.DoubleClicked += TileDoubleClicked;

            titanPanel.Visible = true;
            // The panel takes no input itself; the tile placed inside it raises Released and
            // DoubleClicked.
            titanPanel.HandleInput = false;
            titanPanel.IgnoreInput = true;

            titanPanel.RemoveAll();
            titanPanel.Add(titanTile);

            characterTile = Program.RootScene.GetClonedUIInstance<CharacterDoubleTile>();
            characterTile.CharacterData = Program.RootScene.CharacterData;
            characterTile.HandleInput = true;

            characterTile.UpdateEquipmentState();
            characterTile.RemoveAllEventHandlers();
            characterTile.Released += OnSelectedItemChanged;
            characterTile.DoubleClicked += TileDoubleClicked;

            characterPanel.Visible = true;
            characterPanel.HandleInput = false;
            characterPanel.IgnoreInput = true;

            characterPanel.RemoveAll();
            characterPanel.Add(characterTile);

            // Both centre cells of a row point at the same tile, so a sideways step inside the
            // centre keeps the same selection.
            selectableGridElements[1, 1] = characterTile;
            selectableGridElements[2, 1] = characterTile;
            selectableGridElements[1, 2] = titanTile;
            selectableGridElements[2, 2] = titanTile;

            FillItemListFromNames(Program.RootScene.CharacterData.CharacterItemDeck);

            if (SelectedElement == null)
            {
                SelectedElement = characterTile;
            }

            OnSelectedItemChanged(SelectedElement);
        }

        /// <summary>
        /// Copies the first MaxEquipableItems entries into a new list and passes it to FillItems. A
        /// null entry logs a warning and returns, so FillItems is not called and the tiles keep
        /// what they showed before.
        /// </summary>
        public void FillItemListFromNames(IList<ItemData> itemDeck)
        {
            var newItemDeck = new List<ItemData>();

            for (var i = 0; i < EquipmentManager.MaxEquipableItems; i++)
            {
                var item = itemDeck[i];

                if (item != null)
                {
                    newItemDeck.Add(item);
                }
                else
                {
                    Log.Warning("Invalid item found, plase make sure the item (" + i + ") has been added to the ItemList.xml");
                    return;
                }
            }

            FillItems(newItemDeck);
        }

        protected override void FillItems(IList<ItemData> itemDeck)
        {
            // Cursor for placing each tile in selectableGridElements. It starts at (0,0) and walks
            // clockwise: right after slots 0-2, down after 3-5, left after 6-8, up afterwards.
            // With 12 slots, slot 3 lands at (3,0), slot 6 at (3,3), slot 9 at (0,3) and slot 11
            // at (0,1), which fills the border around the centre cells.
            int gridX = 0, gridY = 0;

            for (var i = 0; i < EquipmentManager.MaxEquipableItems; i++)
            {
                var item = itemDeck[i];

                // Tiles are created and wired once per slot; later calls only refresh their data.
                if (itemTiles[i] == null)
                {
                    itemTiles[i] = Program.RootScene.GetClonedUIInstance<ItemTile>();

                    itemPanels[i].RemoveAll();
                    itemPanels[i].RemoveAllEventHandlers();
                    itemPanels[i].Add(itemTiles[i]);
                    itemTiles[i].Released += OnSelectedItemChanged;
                    itemTiles[i].DoubleClicked += TileDoubleClicked;
                }

                // Ownership comes from CharacterData.ItemIdList by slot index. A slot past the end
                // of that list gets owner id -1 and so counts as not owned.
                itemTiles[i].ItemOwnerId = Program.RootScene.CharacterData.ItemIdList.Count > i ? Program.RootScene.CharacterData.ItemIdList[i].EquipmentOwnerId : -1;
                itemTiles[i].Active = false;
                itemTiles[i].IsOwned = !(itemTiles[i].ItemOwnerId == -1);
                itemTiles[i].IsAffordable = true;
                itemTiles[i].SetItem(item, i);

                selectableGridElements[gridX, gridY] = itemTiles[i];

                if (i < 3)
                {
                    gridX++;
                }
                else if (i < 6)
                {
                    gridY++;
                }
                else if (i < 9)
                {
                    gridX--;
                }
                else
                {
                    // ReSharper disable once RedundantAssignment
                    gridY--;
                }
            }
        }

        /// <summary>
        /// Moves the cursor by direction and clamps each axis to 0..3, so a step off an edge keeps
        /// the cursor on that edge. From (0,2) with direction (-1,0) it stays at (0,2) and
        /// reselects the same cell.
        /// </summary>
        public void ChangeSelection(Point direction)
        {
            if (itemTiles == null) return;

            selectedGridIndex += direction;
            selectedGridIndex = new Point(MathHelper.Clamp(selectedGridIndex.X, 0, 3), MathHelper.Clamp(selectedGridIndex.Y, 0, 3));
            SelectCardElement(selectableGridElements[(int)selectedGridIndex.X, (int)selectedGridIndex.Y]);
        }

        /// <summary>
        /// Clears Active on the last selected item tile and on both central tiles, then sets it on
        /// element alone. An element of none of the three tile types leaves every tile cleared and
        /// SelectedElement unchanged, but the event still fires.
        /// </summary>
        public void SelectCardElement(BaseControl element)
        {
            if (itemTiles == null) return;

            if (itemTiles[selectedItemIndex] != null)
            {
                itemTiles[selectedItemIndex].Active = false;
            }

            characterTile.Active = false;
            titanTile.Active = false;

            var selectedItemTile = element as ItemTile;
            var selectedCharacterTile = element as CharacterDoubleTile;
            var selectedTitantile = element as TitanDoubleTile;

            if (selectedItemTile != null)
            {
                // selectedItemIndex follows the tile's ItemSlot so the next call can clear this
                // tile.
                selectedItemIndex = selectedItemTile.ItemSlot;
                itemTiles[selectedItemIndex].Active = true;
                SelectedElement = selectedItemTile;
            }
            else if (selectedTitantile != null)
            {
                titanTile.Active = true;
                SelectedElement = selectedTitantile;
            }
            else if (selectedCharacterTile != null)
            {
                selectedCharacterTile.Active = true;
                SelectedElement = selectedCharacterTile;
            }

            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(element as BaseTile);
            }
        }

        // updating the current selectin
        private void OnSelectedItemChanged(BaseControl sender)
        {
            SelectCardElement(sender);
        }

        public ControlEvent GridTileDoubleClicked;

        /// <summary>
        /// Double clicks on tiles that are not Selectable are ignored. Otherwise the tile is
        /// selected first, so GridTileDoubleClicked handlers already see it as SelectedElement.
        /// </summary>
        private void TileDoubleClicked(BaseControl gridTile)
        {
            if (!gridTile.Selectable) return;
            SelectCardElement(gridTile);

            if (GridTileDoubleClicked != null)
            {
                GridTileDoubleClicked(gridTile);
            }
        }

        /// <summary>
        /// Moves the selected item one slot forward in the working deck and wraps the last slot
        /// onto the first. For a deck A,B,C, selecting A gives B,A,C and selecting C gives C,B,A.
        /// The tiles are then refilled from the working deck, and the tile now showing the moved
        /// item is selected, so the selection follows the item.
        /// </summary>
        public void SwapTiles()
        {
            var itemTile = SelectedElement as ItemTile;

            if (itemTile == null || tempItemDeck == null) return;

            ItemData swapItem = null;

            var index = -1;

            // Items are matched by Id, so the first entry with the selected item's Id is the one
            // moved.
            for (var i = 0; i < tempItemDeck.Count; i++)
            {
                if (tempItemDeck[i].Id == itemTile.Item.Id)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                swapItem = tempItemDeck[index];


                if (index == tempItemDeck.Count - 1)
                {
                    tempItemDeck[index] = tempItemDeck[0];
                    tempItemDeck[0] = swapItem;
                }
                else
                {
                    tempItemDeck[index] = tempItemDeck[index + 1];
                    tempItemDeck[index + 1] = swapItem;
                }
            }

            FillItemListFromNames(tempItemDeck);

            if (swapItem != null)
            {
                foreach (var t in itemTiles)
                {
                    if (t.Item.Id == swapItem.Id)
                    {
                        SelectCardElement(t);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the character's deck into a new list, so reordering leaves the list in
        /// CharacterData.CharacterItemDeck as it was.
        /// </summary>
        public void ActivateSwapMode()
        {
            tempItemDeck = new List<ItemData>(Program.RootScene.CharacterData.CharacterItemDeck);
        }

        public void DeactivateSwapMode()
        {
            tempItemDeck = null;
        }

        /// <summary>
        /// Returns the item Ids in the working deck's current order. It reads tempItemDeck, which
        /// is set only between ActivateSwapMode and DeactivateSwapMode.
        /// </summary>
        public List<int> GetReorderedItemList()
        {
            var itemIdList = new List<int>();

            foreach (var item in tempItemDeck)
            {
                itemIdList.Add(item.Id);
            }

            return itemIdList;
        }
    }
}
