/*
 * Shows the skins available to the current character's hero in a grid and previews the selected
 * one in a model view card. UpdatePageContent rebuilds the grid from the equipped skin, a default
 * no-skin tile, the owned skins and the purchasable skin products, and tries to keep a skin of the
 * previously selected type selected. Selecting a tile updates the preview models and offers either
 * an equip button or a buy button. Buying goes through the purchase service or a server purchase
 * request, while equipping or removing a skin is sent through the network client. Between Open and
 * Close the page listens to UserInfoChangedEvent and rebuilds on each change, and
 * equipmentIdThatWantToBeEquipped carries a bought skin's id so that this rebuild sends the equip
 * request.
 */
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Filters;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes.Equipment;
using System;
using System.Collections.Generic;
using Delta.UserInterface.I18n;
using Delta.Multimedia;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Defines the <see cref="SkinsPage"/> class.
    /// </summary>
    [UICache]
    public class SkinsPage : BaseMainPage
    {
        /// <summary>
        /// The player model card.
        /// </summary>
        private ModelViewCard modelViewCard;

        /// <summary>
        /// Indicates if the page closes on the next user info update.
        /// </summary>
        private bool closeOnUserInfoUpdate;

        /// <summary>
        /// Gets or sets the selected skin tile.
        /// </summary>
        private SkinTile selectedSkinTile
        {
            // Reads and writes the base selectedTile; the getter yields null whenever the selected
            // tile is not a SkinTile.
            get
            {
                return this.selectedTile as SkinTile;
            }
            set
            {
                this.selectedTile = value;
            }
        }

        /// <summary>
        /// Stores the equipment id of a current purchased item.
        /// </summary>
        private int equipmentIdThatWantToBeEquipped;

        /// <summary>
        /// Initializes a new instance of the <see cref="SkinsPage"/> class.
        /// </summary>
        public SkinsPage() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkinsPage"/> class.
        /// </summary>
        /// <param name="constructFromContent"> If true, this page will be constructed from content loaded from the given file. </param>
        public SkinsPage(bool constructFromContent) : base(constructFromContent)
        {
            // The page uses the left and right action buttons and shows the filter, the tab
            // control and both models. The camera is placed at fixed coordinates for the preview.
            this.MenuVisbilityFlags = TopMenuFlags.Statistics | TopMenuFlags.Exit | TopMenuFlags.Skip | TopMenuFlags.Replay | TopMenuFlags.Mainmenu | TopMenuFlags.CurrentHero;
            this.ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;
            this.ShowFilterControl = true;
            this.ShowPlayerModel = true;
            this.ShowTitanModel = true;
            this.ShowTabControl = true;

            this.CameraPosition = new Vector(12.78f, 1.87f, 0.25f);
            this.CameraTarget = new Vector(0.68f, 1.92f, 0.81f);

            // Root page.
            this.PreviousPage = typeof(HeroesCustomizePage);
            // The grid is filtered through a SkinTypeFilter.
            this.PageFilter = new FilterControl() { ActiveFilter = new SkinTypeFilter() };
        }

        /// <summary>
        /// Initializes custom elements for page.
        /// </summary>
        public override void InitializeCustomElements()
        {
            // Both panels are shown: the model view card goes on the left for previews, and the
            // grid card goes on the right for the skin tiles.
            base.InitializeCustomElements();
            this.LeftPanel.Visible = true;
            this.RightPanel.Visible = true;

            // Model view card.
            this.modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
            this.LeftPanel.Add(this.modelViewCard);

            // Grid card.
            this.gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            this.RightPanel.Add(this.gridCard);
        }

        /// <summary>
        /// Called when this page is opened.
        /// </summary>
        public override void Open()
        {
            base.Open();
            // A value of -1 means no purchased skin is waiting to be equipped, so any pending id
            // from an earlier visit is dropped on every open.
            this.equipmentIdThatWantToBeEquipped = -1;
            this.closeOnUserInfoUpdate = false;

            if (this.ParentPage != null)
            {
                this.ParentPage.PageHeader = Localization.Get("page_title_skins");
            }

            // The grid is built before subscribing, so the first build comes from this call and
            // later ones come from OnUserInfoUpdated.
            UpdatePageContent();

            // Update the equipped skin tile.
            if (Program.RootScene.UserInfo != null)
            {
                // Subscribes only when user info exists. Close removes the same handler, so a
                // closed page does not rebuild on later updates.
                Program.RootScene.UserInfo.UserInfoChangedEvent += this.OnUserInfoUpdated;
            }
        }

        /// <summary>
        /// Called when this page is closed.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (this.ParentPage.ButtonBar != null)
            {
                // OnSelectedTileChanged may have switched button 0 to the yellow sale layout, so
                // it is set back to standard and the layout does not persist after this page
                // closes.
                this.ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);
            }

            // Clearing the pending id here means a purchase that completes after the page has
            // closed does not trigger an equip request from this page.
            this.equipmentIdThatWantToBeEquipped = -1;
            this.selectedSkinTile = null;

            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent -= this.OnUserInfoUpdated;
            }
        }

        /// <summary>
        /// Fills the grid with tile.
        /// </summary>
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // The previous selection's skin type is remembered so the rebuilt grid can reselect a
            // skin of the same type. An empty string stands for no previous selection.
            string prevSelectedSkinType = "";
            if (this.selectedSkinTile != null && this.selectedSkinTile.SkinData != null)
            {
                prevSelectedSkinType = this.selectedSkinTile.SkinData.SkinType;
            }

            // Cleared before filling so the selection logic inside the delegate can tell whether a
            // tile has been chosen yet.
            this.selectedSkinTile = null;

            this.FillGrid(false, null, delegate (List<BaseElement> tileList)
            {
                // The equipped skin, if any, is always the first tile and is marked equipped. The
                // default tile follows and counts as equipped only when the character wears no
                // skin.
                if (Program.RootScene.CharacterData.SkinData != null)
                {
                    SkinTile equippedSkinTile = Program.RootScene.GetClonedUIInstance<SkinTile>();
                    equippedSkinTile.SkinData = Program.RootScene.CharacterData.SkinData;
                    equippedSkinTile.SkinUserData = Program.RootScene.CharacterData.SkinUserEquipmentData;
                    equippedSkinTile.IsEquipped = true;
                    equippedSkinTile.UpdateEquipmentState();
                    tileList.Add(equippedSkinTile);
                }

                SkinTile defaultSkinTile = Program.RootScene.GetClonedUIInstance<SkinTile>();
                // The default tile has no skin data and ProductId -1, and Button3Clicked uses that
                // -1 to send a remove-skin request instead of a change request.
                defaultSkinTile.SkinData = null;
                defaultSkinTile.SkinUserData = null;
                defaultSkinTile.ProductId = -1;
                defaultSkinTile.DisplayHero = Program.RootScene.CharacterData.HeroData;
                defaultSkinTile.IsEquipped = Program.RootScene.CharacterData.SkinData == null;
                defaultSkinTile.UpdateEquipmentState();
                tileList.Add(defaultSkinTile);

                // Each owned equipment id is handled at most once. An entry is skipped when it is
                // the equipped skin, when it is bound to another character (CharacterId -1 fits
                // every character), or when it equals the character's equipped user equipment id.
                // For example, with owned entries 7, 7 and 9, all unbound and none equipped, the
                // first 7 makes a tile, the second is skipped by the set, and 9 makes one if its
                // hero matches.
                HashSet<int> skinEquipmentIds = new HashSet<int>();
                foreach (UserEquipmentData uId in Program.RootScene.UserInfo.OwnedSkins)
                {
                    if (!skinEquipmentIds.Contains(uId.EquipmentId))
                    {
                        if (Program.RootScene.CharacterData.SkinData == null || Program.RootScene.CharacterData.SkinData.Id != uId.EquipmentId)
                        {
                            if (uId.CharacterId == -1 || uId.CharacterId == Program.RootScene.CharacterData.CharacterId)
                            {
                                if (uId.EquipmentId != Program.RootScene.CharacterData.SkinUserEquipmentData.EquipmentId)
                                {
                                    // The id enters the set before the hero check, so that skin is
                                    // also excluded from the purchasable products below even when
                                    // it belongs to another hero.
                                    skinEquipmentIds.Add(uId.EquipmentId);
                                    SkinData sd = Program.RootScene.EquipmentManager.Get<SkinData>(uId.EquipmentId);
                                    if (sd.HeroEquipmentId == Program.RootScene.CharacterData.HeroEquipmentId)
                                    {
                                        SkinTile skin = Program.RootScene.GetClonedUIInstance<SkinTile>();
                                        skin.SkinData = sd;
                                        skin.SkinUserData = uId;
                                        skin.IsEquipped = false;
                                        skin.UpdateEquipmentState();
                                        tileList.Add(skin);

                                        // The first owned tile whose type matches the remembered
                                        // type becomes selected; with no remembered type, the
                                        // first owned tile does.
                                        if (this.selectedSkinTile == null && (prevSelectedSkinType == "" || prevSelectedSkinType == skin.SkinData.SkinType))
                                        {
                                            this.selectedSkinTile = skin;
                                        }

                                        // If an item is purchased, request to equip the skin.
                                        if (this.equipmentIdThatWantToBeEquipped != -1 && this.equipmentIdThatWantToBeEquipped == sd.Id)
                                        {
                                            // When the skin bought through Button1Clicked or
                                            // Button2Clicked now appears among the owned skins,
                                            // the equip request is sent with its owner id. The
                                            // return leaves the delegate at once, so the remaining
                                            // owned skins and all purchasable products are not
                                            // added in this fill.
                                            Program.RootScene.NetworkClient.SendChangeEquippedSkin(Program.RootScene.CharacterData.CharacterId, skin.SkinUserData.EquipmentOwnerId);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Skin products are the equipment products whose PurchaseData is a key of the skin
                // map, so PurchaseData is used as the skin id. Skins already owned or equipped and
                // skins for other heroes are left out.
                Dictionary<int, SkinData> skinDatas = Program.RootScene.EquipmentManager.GetAllMap<SkinData>();
                IEnumerable<Product> purchaseableSkinProducts = Program.RootScene.ProductManager.GetProducts(PurchaseType.Equipment);

                foreach (Product p in purchaseableSkinProducts)
                {
                    if (skinDatas.ContainsKey(p.PurchaseData))
                    {
                        SkinData purchaseableSD = skinDatas[p.PurchaseData];
                        if (!skinEquipmentIds.Contains(purchaseableSD.Id))
                        {
                            if (Program.RootScene.CharacterData.SkinData == null || Program.RootScene.CharacterData.SkinData.Id != purchaseableSD.Id)
                            {
                                if (purchaseableSD.HeroEquipmentId == Program.RootScene.CharacterData.HeroEquipmentId)
                                {
                                    SkinTile skin = Program.RootScene.GetClonedUIInstance<SkinTile>();
                                    skin.SkinData = purchaseableSD;
                                    skin.SkinUserData = null;
                                    // Purchasable tiles carry the product id for the buy button
                                    // and no user data.
                                    skin.ProductId = p.Id;
                                    skin.IsEquipped = false;
                                    tileList.Add(skin);

                                    // A product tile is selected only when no owned tile was
                                    // selected and the character wears a skin of the same type.
                                    // Otherwise the grid can end with nothing selected.
                                    if (this.selectedSkinTile == null)
                                    {
                                        if (Program.RootScene.CharacterData.SkinData != null)
                                        {
                                            if (purchaseableSD.SkinType == Program.RootScene.CharacterData.SkinData.SkinType)
                                            {
                                                this.selectedSkinTile = skin;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // Hack to update the button layout.
            if (this.selectedSkinTile != null)
            {
                // The tile chosen during filling was only stored in the field, and handing it to
                // the grid card makes the grid select it as well.
                this.gridCard.SelectElement(this.selectedSkinTile);
            }
        }

        /// <summary>
        /// Called when a new tile got selected. Is used to update the page within the selection event.
        /// </summary>
        /// <param name="sender"> The control that send the event. </param>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            // Every selection starts from a reset: the titan model and preview card are hidden,
            // all three action buttons are hidden, and button 0 returns to the standard layout.
            // Only the branches below decide what is shown.
            this.ShowTitanModel = false;
            this.modelViewCard.Visible = false;

            this.selectedSkinTile = null;
            this.ParentPage.ButtonBar[0].Visible = false;
            this.ParentPage.ButtonBar[2].Visible = false;
            this.ParentPage.ButtonBar[1].Visible = false;
            this.ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);

            if (sender is SkinTile)
            {
                SkinTile skin = sender as SkinTile;
                // The default tile previews the hero itself by passing its hero id, while a skin
                // tile passes its skin id instead, with -1 in the other slots.
                if (skin.SkinData == null)
                {
                    this.ParentPage.UpdatePlayerAndTitanModels(-1, Program.RootScene.CharacterData.HeroData.Id, -1);
                }
                else
                {
                    this.ParentPage.UpdatePlayerAndTitanModels(-1, -1, skin.SkinData.Id);
                }

                this.selectedSkinTile = skin;
                this.modelViewCard.Visible = true;
                this.modelViewCard.UpdateSkin(this.selectedSkinTile);

                // Equipped tiles get no button. An unlocked tile gets the equip button in slot 2,
                // a locked tile with a product gets the buy button in slot 0 showing the localized
                // native price, and a locked tile without a product gets none.
                if (!skin.IsEquipped)
                {
                    if (!skin.IsLocked)
                    {
                        SetupButton(this.ParentPage.ButtonBar[2], Localization.Get("button_equip"), true, true, ActionButtonState.None);
                    }
                    else if (skin.ProductId != -1)
                    {
                        Product prod = Program.RootScene.ProductManager.GetProduct(skin.ProductId);
                        if (prod != null)
                        {
                            NativePricePackage np = Program.RootScene.ProductManager.GetNativePricePackage(prod.NativePriceId);

                            if (Program.RootScene.UserInfo.IsHeroSale())
                            {
                                // During a hero sale, the buy button turns yellow only if the
                                // price package marks this tile's product as the one affected by
                                // the sale.
                                if (np.ProductIdAffectedBySale == skin.ProductId)
                                {
                                    this.ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Yellow);
                                }
                            }

                            SetupButton(this.ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + np.LocalizedPrice, true, true, ActionButtonState.Dollar);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the button 1 was clicked.
        /// </summary>
        /// <param name="sender"> The button that was clicked. </param>
        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            // Buys through the default purchase service. The skin id is stored first so the
            // rebuild after the resulting user info change can equip it, and the wait lock is
            // activated with false before the purchase starts.
            if (this.selectedSkinTile != null && this.selectedSkinTile.IsLocked && Program.RootScene.CheckOnlineState())
            {
                this.closeOnUserInfoUpdate = false;
                this.equipmentIdThatWantToBeEquipped = this.selectedSkinTile.SkinData.Id;
                Product prod = Program.RootScene.ProductManager.GetProduct(this.selectedSkinTile.ProductId);
                IPurchaseManager purchaseManager = Program.RootScene.GetPurchaseService(PurchaseServices.Default);

                Program.RootScene.ActivateWaitLock(false);
                purchaseManager.Purchase(prod);
            }
        }

        /// <summary>
        /// Called when the button 2 was clicked.
        /// </summary>
        /// <param name="sender"> The button that was clicked. </param>
        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);

            // Same as Button1Clicked, except the purchase is requested from the game server with
            // the product id and tracking info instead of going through the purchase service.
            if (this.selectedSkinTile != null && this.selectedSkinTile.IsLocked && Program.RootScene.CheckOnlineState())
            {
                this.closeOnUserInfoUpdate = false;
                this.equipmentIdThatWantToBeEquipped = this.selectedSkinTile.SkinData.Id;
                Program.RootScene.ActivateWaitLock();

                Program.RootScene.NetworkClient.SendPurchaseProduct(this.selectedSkinTile.ProductId, Program.RootScene.TrackingInfo);
            }
        }

        /// <summary>
        /// Called when the button 3 was clicked.
        /// </summary>
        /// <param name="sender"> The button that was clicked. </param>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            SettingTile st = this.selectedTile as SettingTile;
            if (st != null)
            {
                this.ParentPage.SwitchToPage(st.SettingPageType);
            }
            else if (this.selectedSkinTile != null && !this.selectedSkinTile.IsLocked && Program.RootScene.CheckOnlineState())
            {
                Program.RootScene.ActivateWaitLock();
                // ProductId -1 marks the default tile and removes the equipped skin. Any other
                // tile changes to the skin identified by the owner id in its SkinUserData.
                if (this.selectedSkinTile.ProductId == -1)
                {
                    Program.RootScene.NetworkClient.SendRemoveEquippedSkin(Program.RootScene.CharacterData.CharacterId);
                }
                else
                {
                    Program.RootScene.NetworkClient.SendChangeEquippedSkin(Program.RootScene.CharacterData.CharacterId, this.selectedSkinTile.SkinUserData.EquipmentOwnerId);
                }
            }
        }

        /// <summary>
        /// Anything that the page needs to update every frame should be placed here. (Note: The page needs to be opened).
        /// </summary>
        protected override void Tick()
        {
            base.Tick();

            // refreshPending defers a rebuild to the next tick, and the flag is cleared after the
            // rebuild.
            if (this.refreshPending)
            {
                this.UpdatePageContent();
                this.refreshPending = false;
            }
        }

        /// <summary>
        /// Called when the user information are updated.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            // Update this page.
            if (this.closeOnUserInfoUpdate)
            {
                // Close urself.
                this.ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
            }
            else
            {
                // On every user info change while not closing, the grid is rebuilt, and this
                // rebuild is also where a pending purchased skin gets its equip request.
                this.closeOnUserInfoUpdate = false;

                // Update page.
                this.UpdatePageContent();
            }
        }
    }
}
