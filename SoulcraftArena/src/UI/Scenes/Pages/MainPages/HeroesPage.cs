/*
 * Builds the heroes page: a grid of hero tiles for owned characters and for hero products in the
 * shop, plus shop shortcut tiles, with a model view or a detail card on the left. Open regenerates
 * the tiles and subscribes to user-info changes, and Close unsubscribes. Picking a tile
 * reconfigures the three action buttons, and HandleButtonClick turns a click into a page switch, a
 * real-money purchase or a gold purchase depending on whether the hero is owned or locked.
 * Choosing a hero stores it as the last played character in the settings, which OnBack and Close
 * rely on.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Filters;
using SoulcraftArena.UI.Filters.Types;
using SoulcraftArena.UI.Tiles;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using SoulcraftArena.Entities.Units;

#endregion

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// The page containing the heroes and titans.
    /// </summary>
    [UICache]
    public class HeroesPage : BaseMainPage, ISettingDetails
    {
        #region Fields
        /// <summary>
        /// Left-panel card that shows the selected hero tile; it is visible only while a HeroTile
        /// is selected.
        /// </summary>
        private ModelViewCard modelViewCard;
        /// <summary>
        /// Rebuilt from scratch on every UpdatePageContent call; it is always created as a List so
        /// that it can be sorted in place.
        /// </summary>
        private IList<HeroTile> heroTiles;
        /// <summary>
        /// Left-panel card for a selected SettingTile, filled from the target page's
        /// ISettingDetails values.
        /// </summary>
        private SettingDetailCard shopDetailCard;
        /// <summary>
        /// Left-panel card for a selected TitanShopTile; this card, the model view card and the
        /// setting detail card are switched so that only one of them is shown at a time.
        /// </summary>
        private BetaDetailsCard titanShopCard;

        #endregion

        #region Properties
        /// <summary>
        /// Gets the name of the big detail material.
        /// </summary>
        /// <value>The name of the big detail material.</value>
        public string BigDetailMaterialName
        {
            // Material and text keys read by other pages through ISettingDetails when a tile links
            // to this page.
            get { return "LargepicHeroes"; }
        }

        /// <summary>
        /// Gets the identifier of the detail header text.
        /// </summary>
        /// <value>The detail header localization string identifier.</value>
        public string DetailHeaderLocaIdentifier
        {
            get { return "heroes_title"; }
        }

        /// <summary>
        /// Gets the identifier of the detail description text.
        /// </summary>
        /// <value>The detail description localization string identifier.</value>
        public string DetailDescriptionLocaIdentifier
        {
            get { return "heroes_desc"; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HeroesPage"/> class.
        /// </summary>
        public HeroesPage() 
            : this(false)
        { }

        /// <summary>
        /// Configures the top menu, the side panels, the hero and titan model views and a fixed
        /// camera pose; the grid is filtered by hero type, and Back leads to MainHomePage.
        /// </summary>
        public HeroesPage (bool constructFromContent)
            : base(constructFromContent)
        { 
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground | TopMenuFlags.GemsDisplay | TopMenuFlags.GoldPanel | TopMenuFlags.LevelDisplay;
            ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;
            ShowFilterControl = true;
            ShowPlayerModel = true;
            ShowTitanModel = true;
            ShowTabControl = true;
            CameraPosition = new Vector(12.78f, 1.87f, .25f);
            CameraTarget = new Vector(.68f, 1.92f, .81f);

            PreviousPage = typeof(MainHomePage);
            PageFilter = new FilterControl { ActiveFilter = new HeroTypeFilter() };
        }
        #endregion

        public override void Open()
        {
            base.Open();
            // Refreshes the character states before UpdatePageContent builds tiles from them.
            Program.RootScene.CheckCharacterUpdateStates();

            if (ParentPage != null)
            {
                ParentPage.PageHeader = Localization.Get("page_title_heroes"); 
            }

            UpdatePageContent();

            if (Program.RootScene.UserInfo != null)
            {
                // The handler only marks the page for refresh; Close removes the same handler so
                // that a closed page does not keep reacting to changes.
                Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;
            }
        }

        public override void Close()
        {
            base.Close();
            if (ParentPage.ButtonBar != null)
            {
                // Button 0 may have been left in the NotSufficient layout by a gold price check,
                // so it is reset before the page is left.
                ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);
            }
			selectedTile = null;
            // Saves the last played hero and character ids that SelectHero may have written.
            SoulcraftArenaSettings.Instance.Save();

            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
            }
            ParentPage.ButtonBar[2].ActionState = ActionButtonState.None;
        }

        /// <summary>
        /// Restores the active character to the last played one, or to the first owned character
        /// when no id is stored (-1).
        /// </summary>
        public override void OnBack()
        {
            base.OnBack();
            if (SoulcraftArenaSettings.Instance.LastPlayedCharacterId != -1)
            {
                Program.RootScene.CharacterData = Program.RootScene.UserInfo.GetCharacterData(SoulcraftArenaSettings.Instance.LastPlayedCharacterId);
            } else
            {
                Program.RootScene.CharacterData = Program.RootScene.UserInfo.OwnedCharacters[0];
            }
        }

        #region Methods

        /// <summary>
        /// Produces one tile per owned character followed by one tile per hero product, then sorts
        /// them using HeroTile's own ordering.
        /// </summary>
        private void GenerateHeroTiles()
        {
            //Create Character list
            heroTiles = new List<HeroTile>();

            //Get all Products of Type Equipment
            IEnumerable<Product> products = Program.RootScene.ProductManager.GetProducts(PurchaseType.Equipment);

            //Get Heros by HeroID from Equipmentmanager
            var heros = Program.RootScene.EquipmentManager.GetAllMap<HeroData>();

            //Zuordnung Products zu Heros
            Dictionary<int, int> heroIdToProductIdMapping = new Dictionary<int, int>();
            // Products and heroes are matched through the product's PurchaseData, which is the key
            // of the hero map. The resulting table goes from hero Id to product Id. Dictionary.Add
            // throws if two products resolve to the same hero Id.
            foreach (var p in products)
            {
                if (heros.ContainsKey(p.PurchaseData))
                {
                    heroIdToProductIdMapping.Add(heros[p.PurchaseData].Id, p.Id);
                }
            }

            //Hero ID Hash Set
            HashSet<int> ownedCharacterIds = new HashSet<int>();

            //For every character, create new Hero Tiles that coantain Character, Productdata and expiration time
            if (Program.RootScene.UserInfo != null)
            {
                // Each owned character gets a tile. A character that is not owned still gets a
                // product id, so that it can be bought from its tile.
                foreach (CharacterData character in Program.RootScene.UserInfo.OwnedCharacters)
                {
                    HeroTile heroTile = Program.RootScene.GetClonedUIInstance<HeroTile>();
                    heroTile.Character = Program.RootScene.UserInfo.GetOwnedCharacter(character.CharacterId);
                    heroTile.HeroData = character.HeroData;

                    // The product link needs HeroData, because the table is keyed by hero Id.
                    if (!character.IsOwned && character.HeroData != null)
                        if (heroIdToProductIdMapping.ContainsKey(character.HeroData.Id))
                            heroTile.ProductId = heroIdToProductIdMapping[character.HeroData.Id];
                    heroTile.ExpireTime = character.ExpireTime;
                    heroTile.IsOwned = character.IsOwned;


                    // UpdateHero is called only after all properties are assigned, so the tile's
                    // visuals reflect them.
                    heroTile.UpdateHero();
                    heroTiles.Add(heroTile);

                    ownedCharacterIds.Add(character.HeroEquipmentId);
                }
            }
            // Add Heros from Shop that are not owned
            foreach (Product product in products)
            {
                // Skips products that do not map to a hero, such as other equipment.
                if (!heros.ContainsKey(product.PurchaseData))
                {
                    continue;
                }

                var hero = heros[product.PurchaseData];

                HeroTile heroTile = Program.RootScene.GetClonedUIInstance<HeroTile>();
                heroTile.HeroData = hero;
                heroTile.Character = null;
                heroTile.ProductId = product.Id;
                heroTile.IsOwned = false;
                // Shop tiles have no character, so their expiry is set to the current time.
                heroTile.ExpireTime = DateTime.UtcNow;
                heroTile.UpdateHero();
                heroTiles.Add(heroTile);
            }
            // Sort the Herotiles in the list
            ((List<HeroTile>)heroTiles).Sort();
        }

        /// <summary>
        /// Updates the heroes and characters in the UI.
        /// </summary>
        public override void UpdatePageContent()
        {
            // Rebuilds the tiles, filters them, chooses the tile to preselect and fills the grid
            // with shop tiles around the hero tiles.
            base.UpdatePageContent();
            GenerateHeroTiles();

            // Lock selection

            HeroTile fallbackSelection = null;
            // Only tiles that pass the active hero-type filter are shown or can be preselected.
            IList<HeroTile> list = PageFilter.ApplyFilter<HeroTile>(heroTiles);
            DateTime currentShortestTime = DateTime.UtcNow;
            bool bPotentialCandidateFound = false;
            HeroTile potentialSelectedIsLocked = null;
            List<HeroTile> visibleHeroTiles = new List<HeroTile>();
            bool addPhoenixTile = false;

            if (list.Count > 0)
            {
                // The preferred selection is the tile for the current CharacterData, when that
                // character is not locked. Otherwise a candidate is used: the first unlocked,
                // not-owned tile sets the candidate, and any later unlocked tile (owned or not)
                // with an earlier ExpireTime replaces it. Example: with unowned tiles expiring at
                // 10:00 and then 09:00, the 09:00 tile wins.
                foreach (HeroTile tile in list)
                {
                    HeroTile heroTile = tile as HeroTile;
                    if (heroTile != null)
                    {
                        visibleHeroTiles.Add(heroTile);

                        // test for specific hero, only for phoenix yet
                        if (!addPhoenixTile && !Program.RootScene.UserInfo.IsEarlySupporter && heroTile.HeroData != null && heroTile.HeroData.HeroClassTypes[0] == HeroTypes.Mage)
                        {
                            addPhoenixTile = true;
                        }


                        string heroType = heroTile.HeroData?.HeroType;

                        if (bPotentialCandidateFound)
                        {
                            //compare against highest found time
                            if (!heroTile.IsLocked && heroTile.ExpireTime < currentShortestTime)
                            {
                                currentShortestTime = heroTile.ExpireTime;
                                potentialSelectedIsLocked = heroTile;
                            }
                        }
                        else if (!heroTile.IsLocked && !heroTile.IsOwned)
                        {
                            //first time, set candidate found and seed the max time to compare against
                            currentShortestTime = heroTile.ExpireTime;
                            bPotentialCandidateFound = true;
                            potentialSelectedIsLocked = heroTile;
                        }
                        // The hero type, the character id and the non-null Character must all
                        // match; a later matching tile would overwrite an earlier one.
                        if (!Program.RootScene.CharacterData.IsLocked && heroType == Program.RootScene.CharacterData.HeroData.HeroType
                            && heroTile.Character != null && heroTile.Character.CharacterId == Program.RootScene.CharacterData.CharacterId)
                        {
                            fallbackSelection = heroTile;
                        }
                    }
                }

                // When nothing matched the active character, the earliest-expiring candidate is
                // used; it stays null when there are no candidates or the filtered list is empty.
                if (fallbackSelection == null)
                {
                    fallbackSelection = potentialSelectedIsLocked;
                }
            }

            // The callback builds the grid contents: one shop tile first, then the visible hero
            // tiles, then the optional extra tile.
            FillGrid(false, fallbackSelection, delegate (List<BaseElement> tileList)
            {
                // decide for "steel soul / rare books" tile
                int rand = RandomHelper.RandomInt(3);

                var shopTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                // A value of 1 links to HeroesCustomizePage, 0 to BundleShopPage and any other
                // value to ItemPacksPage, so the leading tile can change with each refresh.
                shopTile.SettingPageType = rand == 1 ? typeof(HeroesCustomizePage) : rand == 0 ? typeof(BundleShopPage) : typeof(ItemPacksPage);

                tileList.Add(shopTile);
                tileList.AddRange(visibleHeroTiles);

                if (addPhoenixTile)
                {
                    var shopTile2 = Program.RootScene.GetClonedUIInstance<SettingTile>();
                    // The alternative picture separates this extra BundleShopPage tile from the
                    // random leading tile, which can point to the same page.
                    shopTile2.UseAlternativePicture = true;
                    shopTile2.SettingPageType = typeof(BundleShopPage);
                    tileList.Add(shopTile2);
                }
            });

		}
        /// <summary>
        /// Called when a selection in the grid card has changed.
        /// </summary>
        /// <param name="sender">The currently selected tile (HeroTile, TitanShopTile or SettingTile).</param>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            // Everything is hidden and button 0 is reset first, so each tile type below only turns
            // on what it needs.
            base.OnSelectedTileChanged(sender);

            shopDetailCard.Visible = false;
            modelViewCard.Visible = false;
            titanShopCard.Visible = false;
            ShowPlayerModel = false;
            ShowTitanModel = false;
            ParentPage.ButtonBar[0].Visible = false;
            ParentPage.ButtonBar[1].Visible = false;
            ParentPage.ButtonBar[2].Visible = false;
            ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);

            var tile = sender as HeroTile;
            var smallTile = sender as SettingTile;
            var titanTile = sender as TitanShopTile;

            if (tile != null)
            {
                // show character/hero read / model view plus setup buttons for owned hero/character
                ShowPlayerModel = true;
                ShowTitanModel = true;

                if (tile.IsOwned)
                {
                    // Example: with 2 upgrades possible, the label reads "<upgrade> (2)"; with 0,
                    // no count is appended.
                    int nPossibleIncreases = tile.Character.HeroUpgradesPossible;

                    // owned - setup buttons "upgrade (increases possible)", "customize"
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_upgrade") + (nPossibleIncreases > 0 ? " (" + nPossibleIncreases + ")" : ""), true, true, ActionButtonState.None);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_customize"), true, true, ActionButtonState.None);
                }
                else
                {
                    ProductManager productManager = Program.RootScene.ProductManager;

                    // product - setup buttons "buy ($1.99)", "buy (3400)", "details"
                    Product productForHero = productManager.GetProduct(tile.ProductId);
                    // The native price package supplies the localized real-money price for button
                    // 0 and the product id that a sale applies to.
                    NativePricePackage nativePriceAndId = productManager.GetNativePricePackage(productForHero.NativePriceId);
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + nativePriceAndId.LocalizedPrice, true, true, ActionButtonState.Dollar);
                    
                    long goldPrice = productForHero.GoldPrice;
                    if (Program.RootScene.UserInfo.IsHeroSale() && nativePriceAndId.ProductIdAffectedBySale == tile.ProductId)
                    {
                        // The sale only applies when this tile's product is the one affected by
                        // it. Example: a price of 3400 with SaleAmount 25 gives 3400 * 0.75 =
                        // 2550. The int cast drops any fraction.
                        goldPrice = (int)(goldPrice * (1 - Program.RootScene.UserInfo.SaleAmount / 100f));
                    }

                    SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_buy") + " " + goldPrice, true, true, ActionButtonState.Gold);
                    bool isEnough = Program.RootScene.UserInfo.Gold.GetValue() >= goldPrice;
                    // The gold button keeps its label but switches to the NotSufficient layout
                    // when the player's gold is below the price.
                    ParentPage.ButtonBar[1].SetLayout(isEnough ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.NotSufficient);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_details"), true, true, ActionButtonState.None);
                }
                modelViewCard.Visible = true;
                // Unlocked tiles show the character's own titan and skin, with -1 where there is
                // no character or part. Locked tiles show the hero's default titan and no skin.
                if (!tile.IsLocked)
                {
                    ParentPage.UpdatePlayerAndTitanModels((tile.Character != null && tile.Character.TitanData != null) ? tile.Character.TitanData.Id : -1,
                                                          tile.HeroData != null ? tile.HeroData.Id : -1,
                                                          (tile.Character != null && tile.Character.SkinData != null) ? tile.Character.SkinData.Id : -1);
                }
                else
                {
                    ParentPage.UpdatePlayerAndTitanModels(tile.HeroData.DefaultTitanId, tile.HeroData.Id, -1);
                }
                modelViewCard.UpdateHero(tile);

                tile.HeroData.PlaySound(UnitSoundType.MenuHeroPreview);
            }
            else if (smallTile != null)
            {
                shopDetailCard.Visible = true;
                // The shop detail card is filled from the target page when that page implements
                // ISettingDetails; otherwise it keeps its previous contents.
                ISettingDetails details = ParentPage.GetPage(smallTile.SettingPageType) as ISettingDetails;
                if (details != null)
                {
                    shopDetailCard.BigPictureMaterialName = details.BigDetailMaterialName;
                    shopDetailCard.TopText = Localization.Get(details.DetailHeaderLocaIdentifier);
                    shopDetailCard.BottomText = Localization.Get(details.DetailDescriptionLocaIdentifier);
                }

                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_continue"), true, true, ActionButtonState.None);
            }
            else if (titanTile != null)
            {
                titanShopCard.Visible = true;
                // These are "#"-prefixed keys given to the card as strings rather than passed
                // through Localization.Get.
                titanShopCard.Title = "#titan_shop_tile";
                titanShopCard.Description = "#titan_shop_desc";
            }
        }

        /// <summary>
        /// Initializes the custom elements.
        /// </summary>
        public override void InitializeCustomElements()
        {
            // The left panel holds the three stacked cards and the right panel holds the grid. The
            // model view card starts visible and the other two start hidden until a selection
            // changes.
            base.InitializeCustomElements();
            LeftPanel.Visible = true;
            RightPanel.Visible = true;

            // init model aim card (left card)
            modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
            LeftPanel.Add(modelViewCard);

            // init detail card (used for default case and settings menu)
            shopDetailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            shopDetailCard.Visible = false;
            LeftPanel.Add(shopDetailCard);

            // init detail card (used for the titan shop tile)
            titanShopCard = Program.RootScene.GetClonedUIInstance<BetaDetailsCard>();
            titanShopCard.Visible = false;
            LeftPanel.Add(titanShopCard);

            // init grid card (right card)
            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            RightPanel.Add(gridCard);
        }

        /// <summary>
        /// Called when the button 1 was clicked.
        /// </summary>
        /// <param name="sender">The control sending the event.</param>
        public override void Button1Clicked(BaseControl sender)
        {
            // All three buttons share one handler, which tells them apart by comparing the sender
            // against the ButtonBar entries.
            base.Button1Clicked(sender);
            HandleButtonClick(sender);
        }

        /// <summary>
        /// Called when the button 2 was clicked.
        /// </summary>
        /// <param name="sender">The control sending the event.</param>
        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
            HandleButtonClick(sender);
        }

        /// <summary>
        /// Called when the button 3 was clicked.
        /// </summary>
        /// <param name="sender">The control sending the event.</param>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            HandleButtonClick(sender);
        }

        private void HandleButtonClick(BaseControl sender)
        {
            // The hero comes from the grid's selected element, while the setting tile comes from
            // the inherited selectedTile field. A setting tile takes precedence over a hero.
            HeroTile heroTile = gridCard.SelectedElement as HeroTile;
            SettingTile settingTile = selectedTile as SettingTile;

            if (settingTile != null)
            {
                // The static flag is set before the switch so that HeroesCustomizePage can open
                // straight to its XP booster section.
                if (settingTile.SettingPageType == typeof(HeroesCustomizePage))
                    HeroesCustomizePage.goToXpBoosterPage = true;

                // redirect to setting pages
                ParentPage.SwitchToPage(settingTile.SettingPageType);
            }
            else if (heroTile != null)
            {
                // upgrade for owned or unlocked heroes
                if (sender == ParentPage.ButtonBar[0])
                {
                    // Button 0 on an owned or unlocked hero goes to the upgrade screen and returns
                    // here, before the state-specific branches below.
                    if (heroTile.IsOwned || !heroTile.IsLocked)
                    {
                        Program.RootScene.CharacterData = heroTile.Character;
                        ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
						HeroesCustomizePage.goToUpgradePage = true;
						return;
                    }
                }

                // different operationg for each button and state
                if (heroTile.IsOwned)
                {
                    // select
                    if (sender == ParentPage.ButtonBar[0])
                    {
                        SelectHero(heroTile);
                        ParentPage.SwitchToPage(typeof(MainHomePage));
                    }
                    // customize
                    else if (sender == ParentPage.ButtonBar[2])
                    {
                        Program.RootScene.CharacterData = heroTile.Character;
                        ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
                    }
                }
                else if(!heroTile.IsLocked)
                {
                    // customize
                    if (sender == ParentPage.ButtonBar[2])
                    {
                        Program.RootScene.CharacterData = heroTile.Character;
                        // The product id is handed to the customize page instance before
                        // switching, so that the page knows which product the hero belongs to.
                        Program.RootScene.GetUIInstance<HeroesCustomizePage>().ProductId = heroTile.ProductId;
                        ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
                    }
                    // select
                    else if (sender == ParentPage.ButtonBar[0])
                    {
                        SelectHero(heroTile);
                        ParentPage.SwitchToPage(typeof(MainHomePage));
                    }
                }
                else
                {
                    // A sender whose default material name starts with "Yellow" opens
                    // NotificationsPage instead of running any of the purchase actions.
                    if (sender.DefaultMaterial.Name.StartsWith("Yellow"))
                    {
                        ParentPage.SwitchToPage(typeof(NotificationsPage));
                        return;
                    }

                    // buy with euro
                    if (sender == ParentPage.ButtonBar[0])
                    {
                        if (Program.RootScene.CheckOnlineState())
                        {
                            Product productForHero = Program.RootScene.ProductManager.GetProduct(heroTile.ProductId);
                            IPurchaseManager purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
                            // The wait lock goes up before the store purchase starts; nothing
                            // shown here releases it.
                            Program.RootScene.ActivateWaitLock(false);
                            purchaseService.Purchase(productForHero);
                        }
                    }
                    // buy with gold
                    else if (sender == ParentPage.ButtonBar[1])
                    {
                        if (Program.RootScene.CheckOnlineState())
                        {
                            Product productForHero = Program.RootScene.ProductManager.GetProduct(heroTile.ProductId);

                            // The check uses the product's undiscounted GoldPrice rather than the
                            // sale price shown on the button.
                            if ((long)Program.RootScene.UserInfo.Gold < productForHero.GoldPrice)
                            {
                                Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_not_enough_gold_for_hero"), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                            }
                            else
                            {
                                Program.RootScene.ActivateWaitLock();
                                // The gold purchase is sent to the server with the tracking info,
                                // behind a wait lock.
                                Program.RootScene.NetworkClient.SendPurchaseProduct(heroTile.ProductId, Program.RootScene.TrackingInfo);
                            }
                        }
                    }
                    // show details
                    else if (sender == ParentPage.ButtonBar[2])
                    {
                        // Details use a temporary CharacterData that carries only HeroData,
                        // because there is no owned character for this hero.
                        Program.RootScene.CharacterData = new CharacterData() { HeroData = heroTile.HeroData };
                        Program.RootScene.GetUIInstance<HeroDetailsPage>().ProductId = heroTile.ProductId;
                        ParentPage.SwitchToPage(typeof(HeroDetailsPage));
                    }
                }
            }
        }

        /// <summary>
        /// Makes the tile's character active and records its hero and character ids; Close saves
        /// these settings and OnBack reads the character id.
        /// </summary>
        private void SelectHero(HeroTile heroTile)
        {
            // remember the new hero as last played
            Program.RootScene.CharacterData = heroTile.Character;
            SoulcraftArenaSettings.Instance.LastPlayedHeroId = heroTile.Character.HeroEquipmentId;
            SoulcraftArenaSettings.Instance.LastPlayedCharacterId = heroTile.Character.CharacterId;
        }

        private void OnUserInfoUpdated()
        {
            // Sets the inherited refreshPending flag instead of rebuilding the grid inside the
            // event.
            refreshPending = true;
        }

        #endregion
    }
}
