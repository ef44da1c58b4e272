/*
 * Shows the titans a character can use or buy in a grid, with a model view card and up to three
 * action buttons for the selected tile. Open subscribes to user-info changes and builds the grid
 * through UpdatePageContent. Picking a tile runs OnSelectedTileChanged, which sets the buttons,
 * and the ButtonNClicked handlers read the same selection to open details, buy or equip. The
 * closeOnUserInfoUpdate flag decides whether the next user-info change leaves the page or rebuilds
 * it. Close unsubscribes and restores the first button's layout.
 */
using System.Collections.Generic;

using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;

using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;

using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class TitansPage : BaseMainPage
    {
        /// <summary>
        /// Left-panel card for the selected titan; visible only while a titan tile is selected.
        /// </summary>
        private ModelViewCard modelViewCard;
        private DescriptionCard titanDescriptionCard;
        /// <summary>
        /// Shares the left panel with modelViewCard and is visible only while a SettingTile is
        /// selected, showing the target page's picture and texts.
        /// </summary>
        private SettingDetailCard shopDetailCard;
        /// <summary>
        /// True after Open and after each refresh it causes; the buy handlers clear it so the
        /// user-info change after a purchase rebuilds the grid once instead of leaving the page.
        /// </summary>
        private bool closeOnUserInfoUpdate;

        private TitanTile selectedTitanTile
        {
            // The tile selection is held in the base page's "selectedTile" field; a cast that fails yields
            // null, so this is null whenever a non-titan tile such as the bundle tile is selected.
            get { return selectedTile as TitanTile; }
            // Writing null clears the shared base selection even when it holds a SettingTile.
            set { selectedTile = value; }
        }


        #region Constructor and Destructor
        public TitansPage() : this(false)
        {

        }

        public TitansPage(bool constructFromContent) : base(constructFromContent)
        {
            // Enables the left, left-middle and right action buttons, the three ButtonBar slots
            // that OnSelectedTileChanged configures; the camera uses fixed position and target
            // vectors.
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.SkillButton | TopMenuFlags.Currencies | TopMenuFlags.Settings | TopMenuFlags.TopMenuBackground | TopMenuFlags.TopMenu;
            ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;

            ShowFilterControl = false;
            ShowPlayerModel = false;
            ShowTitanModel = true;
            ShowTabControl = true;
            CameraPosition = new Vector(12.78f, 1.87f, 0.25f);
            CameraTarget = new Vector(0.68f, 1.92f, 0.81f);
            PreviousPage = typeof(HeroesCustomizePage);
        }
        #endregion


        #region BaseElement Implementation
        /// <summary>
        /// The grid card is stored in the base page's gridCard field, which UpdatePageContent
        /// selects into; the shop card starts hidden so only the model view shows at first.
        /// </summary>
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
            LeftPanel.Add(modelViewCard);
            LeftPanel.Visible = true;

            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            RightPanel.Add(gridCard);
            RightPanel.Visible = true;

            shopDetailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            shopDetailCard.Visible = false;
            LeftPanel.Add(shopDetailCard);
        }
        #endregion


        #region IOpenPage Implementation
        public override void Open()
        {
            base.Open();

            // Re-armed on each open, so any user-info change while the page is shown, except the
            // one after a purchase, returns to HeroesCustomizePage.
            closeOnUserInfoUpdate = true;
            if (ParentPage != null && ParentPage.ButtonBar != null)
            {
                ParentPage.PageHeader = Localization.Get("page_title_titans");
            }

            UpdatePageContent();

            if (Program.RootScene.UserInfo != null)
            {
                // Added here and removed in Close; the two must stay paired, or a repeated Open
                // would attach the handler twice.
                Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;
            }
        }

        public override void Close()
        {
            base.Close();

            if (ParentPage.ButtonBar != null)
            {
                // A shop titan on sale switches ButtonBar[0] to the yellow layout, so it is put
                // back when leaving.
                ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);
            }
            // With no selection, the next UpdatePageContent has no remembered titan type and picks
            // the first owned unequipped titan.
            selectedTitanTile = null;

            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
            }
        }
        #endregion


        #region BaseMainPage Implementation
        /// <summary>
        /// Rebuilds the grid in a fixed order: equipped titan, other owned titans usable by this
        /// character, shop titans, then the bundle tile. Selection becomes the first owned
        /// unequipped titan of the previously selected type (any type if none), else the first shop
        /// titan of the equipped titan's type; the equipped tile is never picked.
        /// </summary>
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // Only the type is kept, because every tile is recreated and the old tile object will
            // not be in the new list; empty means nothing was selected.
            string prevSelectedTitanType = "";
            if (selectedTitanTile != null)
            {
                prevSelectedTitanType = selectedTitanTile.TitanData.TitanType;
            }
            selectedTitanTile = null;

            FillGrid(false, null, delegate (List<BaseElement> tileList)
            {
                BaseElement ownedTitanElement;

                // The equipped titan comes from the character data rather than OwnedTitans and,
                // when present, is added first.
                if (Program.RootScene.CharacterData.TitanData != null)
                {
                    ownedTitanElement = Program.RootScene.GetClonedUIInstance<TitanTile>();
                    TitanTile titanTile = (TitanTile)ownedTitanElement;
                    titanTile.TitanData = Program.RootScene.CharacterData.TitanData;
                    titanTile.TitanUserData = Program.RootScene.CharacterData.TitanUserEquipmentData;
                    titanTile.IsEquipped = true;

                    titanTile.UpdateEquipmentState();

                    tileList.Add(ownedTitanElement);
                }

                foreach (UserEquipmentData characterEquipmentData in Program.RootScene.UserInfo.OwnedTitans)
                {
                    // Titans whose CharacterId is neither -1 nor the current character's id fall
                    // into the empty branch and get no tile.
                    if (characterEquipmentData.CharacterId != -1 && characterEquipmentData.CharacterId != Program.RootScene.CharacterData.CharacterId)
                    {
                    }
                    else
                    {
                        // Skips the equipped titan by equipment id, since it already has a tile.
                        if (Program.RootScene.CharacterData.TitanUserEquipmentData != null && characterEquipmentData.EquipmentId == Program.RootScene.CharacterData.TitanUserEquipmentData.EquipmentId)
                        {
                            continue;
                        }

                        ownedTitanElement = Program.RootScene.GetClonedUIInstance<TitanTile>();
                        TitanTile titanTile = (TitanTile)ownedTitanElement;
                        titanTile.TitanData = Program.RootScene.EquipmentManager.Get<TitanData>(characterEquipmentData.EquipmentId);
                        titanTile.TitanUserData = characterEquipmentData;
                        titanTile.IsEquipped = false;

                        titanTile.UpdateEquipmentState();

                        tileList.Add(ownedTitanElement);

                        if (selectedTitanTile != null)
                        {
                            continue;
                        }

                        // Example: previous type B and owned titans A then B: A gets a tile but
                        // fails this check, B is selected, and later tiles are only added.
                        if (prevSelectedTitanType != "" && prevSelectedTitanType != titanTile.TitanData.TitanType)
                        {
                            continue;
                        }

                        selectedTitanTile = titanTile;

                    }
                }
                #region Titans in Shop

                // A product becomes a titan tile only when its PurchaseData is a key of this map,
                // so other equipment products are skipped.
                Dictionary<int, TitanData> allTitans = Program.RootScene.EquipmentManager.GetAllMap<TitanData>();
                IEnumerable<Product> billboardProductsList = Program.RootScene.ProductManager.GetProducts(PurchaseType.Equipment);
                foreach (Product billboardProduct in billboardProductsList)
                {
                    if (allTitans.ContainsKey(billboardProduct.PurchaseData))
                    {
                        TitanData titanData = allTitans[billboardProduct.PurchaseData];
                        BaseElement lockedTitanElement = Program.RootScene.GetClonedUIInstance<TitanTile>();
                        TitanTile titanTile = (TitanTile)lockedTitanElement;
                        titanTile.TitanData = titanData;
                        titanTile.TitanUserData = null;
                        // Shop tiles carry a product id and no user data; the buy buttons later
                        // look up the product by this id.
                        titanTile.ProductId = billboardProduct.Id;
                        titanTile.IsEquipped = false;
                        tileList.Add(lockedTitanElement);

                        if (selectedTitanTile != null)
                        {
                            continue;
                        }

                        // A shop titan is chosen only when no owned titan was, and only if its
                        // type equals the equipped titan's; with no equipped titan none is chosen.
                        if (Program.RootScene.CharacterData.TitanData == null || titanData.TitanType != Program.RootScene.CharacterData.TitanData.TitanType)
                        {
                            continue;
                        }

                        selectedTitanTile = titanTile;
                    }
                }
                #endregion

                // Added last; selecting it shows the shop detail card for BundleShopPage instead
                // of a titan.
                BaseElement bundleTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                SettingTile settingTile = (SettingTile)bundleTile;
                settingTile.SettingPageType = typeof(BundleShopPage);
                tileList.Add(bundleTile);
            });

            if (selectedTitanTile != null)
            {
                gridCard.SelectElement(selectedTitanTile);
            }
        }

        /// <summary>
        /// Resets both cards and all three buttons first, so nothing from the previous tile stays
        /// visible, then sets up only what the new tile needs; any other sender leaves everything
        /// hidden and the selection null.
        /// </summary>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            // hide all details first
            ShowTitanModel = true;
            modelViewCard.Visible = false;
            shopDetailCard.Visible = false;

            selectedTitanTile = null;

            ParentPage.ButtonBar[0].Visible = false;
            ParentPage.ButtonBar[2].Visible = false;
            ParentPage.ButtonBar[1].Visible = false;
            ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);

            TitanTile tile = sender as TitanTile;
            SettingTile settingTile = sender as SettingTile;

            if (tile != null)
            {
                ParentPage.UpdatePlayerAndTitanModels(tile.TitanData.Id, -1, -1);
                selectedTitanTile = tile;
                modelViewCard.Visible = true;
                modelViewCard.UpdateTitan(selectedTitanTile);

                // Owned titans get Details and Equip; shop titans get native-price buy, gold buy
                // and Details. The click handlers branch on IsLocked the same way.
                if (tile.IsLocked == false)
                {
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_details"), true, true, ActionButtonState.None);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_equip"), true, true, ActionButtonState.None);
                }
                else
                {
                    Product product = Program.RootScene.ProductManager.GetProduct(tile.ProductId);
                    NativePricePackage npp = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);

                    // Yellow only while a hero sale runs and the sale's product is this tile's;
                    // Close resets it.
                    if (Program.RootScene.UserInfo.IsHeroSale() && npp.ProductIdAffectedBySale == tile.ProductId)
                    {
                        ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Yellow);
                    }

                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + npp.LocalizedPrice, true, true, ActionButtonState.Dollar);
                    ParentPage.ButtonBar[1].Visible = true;
                    ParentPage.ButtonBar[1].ActionState = ActionButtonState.Gold;
                    SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_buy") + " " + product.GoldPrice, true, true, ActionButtonState.Gold);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_details"), true, true, ActionButtonState.None);
                }
            }
            else if (settingTile != null)
            {
                shopDetailCard.Visible = true;
                ShowTitanModel = false;
                // Set through the base field because the selectedTitanTile setter takes only a
                // TitanTile; the titan getter now returns null, so the titan branches of the
                // handlers do nothing.
                selectedTile = settingTile;

                // If the target page lacks ISettingDetails, the card keeps its previous picture
                // and texts.
                ISettingDetails settingDetails = ParentPage.GetPage(settingTile.SettingPageType) as ISettingDetails;
                if (settingDetails != null)
                {
                    shopDetailCard.BigPictureMaterialName = settingDetails.BigDetailMaterialName;
                    shopDetailCard.TopText = Localization.Get(settingDetails.DetailHeaderLocaIdentifier);
                    shopDetailCard.BottomText = Localization.Get(settingDetails.DetailDescriptionLocaIdentifier);
                }
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_continue"), true, true, ActionButtonState.None);
            }
        }

        /// <summary>
        /// ButtonBar[0]: Details for an owned titan, native-price purchase for a shop titan.
        /// </summary>
        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            if (selectedTitanTile != null)
            {
                if (selectedTitanTile.IsLocked == false)
                {
                    TitanDetailsPage titanDetailsPage = Program.RootScene.GetUIInstance<TitanDetailsPage>();
                    titanDetailsPage.TitanData = selectedTitanTile.TitanData;
                    titanDetailsPage.TitanUserData = selectedTitanTile.TitanUserData;
                    titanDetailsPage.ProductId = selectedTitanTile.ProductId;

                    ParentPage.SwitchToPage(typeof(TitanDetailsPage));
                }
                else
                {
                    if (Program.RootScene.CheckOnlineState())
                    {
                        // Makes the user-info change expected after the purchase rebuild this
                        // page; OnUserInfoUpdated re-arms the flag.
                        closeOnUserInfoUpdate = false;
                        Product product = Program.RootScene.ProductManager.GetProduct(selectedTitanTile.ProductId);
                        IPurchaseManager purchaseManager = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
                        Program.RootScene.ActivateWaitLock(false);
                        purchaseManager.Purchase(product);
                    }
                }
            }
        }

        /// <summary>
        /// ButtonBar[1] is shown only for shop titans; the gold purchase goes straight to the
        /// server with the tile's product id.
        /// </summary>
        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
            if (selectedTitanTile != null && selectedTitanTile.IsLocked == true)
            {
                if (Program.RootScene.CheckOnlineState())
                {
                    closeOnUserInfoUpdate = false;
                    Program.RootScene.ActivateWaitLock();
                    Program.RootScene.NetworkClient.SendPurchaseProduct(selectedTitanTile.ProductId, Program.RootScene.TrackingInfo);
                }
            }
        }
        /// <summary>
        /// ButtonBar[2]: Continue for the bundle tile, Equip for an owned titan, Details for a shop
        /// titan. The SettingTile check must come first, as the titan selection is null then.
        /// </summary>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            SettingTile settingTile = selectedTile as SettingTile;

            if (settingTile != null)
            {
                ParentPage.SwitchToPage(settingTile.SettingPageType);
                return;
            }

            if (selectedTitanTile != null)
            {
                if (selectedTitanTile.IsLocked == false)
                {
                    if (Program.RootScene.CheckOnlineState())
                    {
                        Program.RootScene.ActivateWaitLock();
                        // The flag stays true here, so a user-info change that follows the equip
                        // request leaves for HeroesCustomizePage.
                        Program.RootScene.NetworkClient.SendChangeEquippedTitan(Program.RootScene.CharacterData.CharacterId, selectedTitanTile.TitanUserData.EquipmentOwnerId);
                    }
                }
                else
                {
                    TitanDetailsPage titanDetailsPage = Program.RootScene.GetUIInstance<TitanDetailsPage>();
                    titanDetailsPage.TitanData = selectedTitanTile.TitanData;
                    titanDetailsPage.TitanUserData = selectedTitanTile.TitanUserData;
                    titanDetailsPage.ProductId = selectedTitanTile.ProductId;

                    ParentPage.SwitchToPage(typeof(TitanDetailsPage));
                }
            }
        }

        /// <summary>
        /// After a purchase it rebuilds once and re-arms the flag, so the next change leaves the
        /// page.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            if (closeOnUserInfoUpdate)
            {
                ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
            }
            else
            {
                closeOnUserInfoUpdate = true;
                UpdatePageContent();
            }
        }
        #endregion
    }
}
