using System.Collections.Generic;
using SoulcraftArena.Equipment;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArena.UI.Tiles;
using Delta;
using Delta.Graphics;
using Delta.Scene;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.UI.Cards
{
    /// <summary>
    /// A base card which enables acces to the character and items card, but not to the shop card.
    /// This card can be used for enemies when they are attacked to show their equipment.
    /// </summary>
    [Delta.Utilities.Helpers.Preloading.UICache]
    public class BaseCharacterCard : Panel
    {
        /// <summary>
        /// True if the card shall overlay for a StockPopup with the ShowAsMenu option.
        /// </summary>
        public bool ShowMenuControls;

        // A bunch of references to needed UI elements
        protected Panel characterPanel;
        /// <summary>
        /// A fixed 12 slots, matched to the layout's children named Item1 to Item12.
        /// </summary>
        protected Panel[] itemPanels;
        protected ItemTile[] itemTiles;
        protected Panel autoBuyPanel;
        protected Panel titanPanel;

        // The index for the current selected item, used for keeping track on which itemslot is pressed
        protected int selectedItemIndex;

        /// <summary>
        /// Hint panels start hidden. Derived cards decide when to show them, for example through
        /// ShowMenuControls.
        /// </summary>
        protected Panel[] controlHintPanels;

        /// <summary>
        /// Controls the transparency of the card.
        /// </summary>
        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                base.Visible = value;
                // The content is refreshed on every visibility set that leaves the card visible,
                // including repeated sets of true.
                if (Visible) {
                    UpdatePageContent();
                }
            }
        }

        public BaseCharacterCard() : this(false)
        {
            
        }

        public BaseCharacterCard(bool constructFromContent) : base(constructFromContent) {
            contentName = "CharacterOverviewCard";
            HandleInput = true; // Indicate that this element actually can receive and handle input instead of just pushing it to its children
            selectedItemIndex = 0;
        }

        /// <summary>
        /// Updates the content of the page by updating the character model visible, which items the character have equiped and if character is standing in an area where shop and generator is accessable.
        /// </summary>
        public virtual void UpdatePageContent()
        {
            
        }
            
        /// <summary>
        /// Method to fill in items to the Character Card
        /// </summary>
        /// <param name="itemDeck">Item deck.</param>
        protected virtual void FillItems(IList<ItemData> itemDeck)
        {
            
        }

        /// <summary>
        /// Method for asigning references to UI elements, used by the UI Loader
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            autoBuyPanel = GetChild<Panel>("AutoBuyPanel", true);
            titanPanel = GetChild<Panel>("TitanActivePanel", true);
            characterPanel = GetChild<Panel>("CharacterPanel", true);

            itemPanels = new Panel[12];
            itemTiles = new ItemTile[12];

            for (int i = 0; i < 12; i++)
            {
                // Layout names are 1-based, so array index i maps to the child named Item(i+1).
                itemPanels[i] = GetChild<Panel>("Item" + (i + 1), true);
            }

            controlHintPanels = new Panel[1];
            controlHintPanels[0] = GetChild<Panel>("AutobuyKey", true);

            foreach (Panel element in controlHintPanels)
            {
                // Every hint panel must exist in the layout. A missing AutobuyKey child causes a
                // null dereference here.
                element.Visible = false;
            }
        }
    }
}
