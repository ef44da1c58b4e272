/*
 * Builds a grid of selectable tiles: one or more per pending notification, a fixed set of shop and
 * feature shortcut tiles, and one tile per gold pack product. When the selection changes, the page
 * picks one of three detail cards in the left panel and sets the labels and layout of the parent's
 * button bar. The buttons then act on the selected tile. The first buys the selected gold pack.
 * The third opens the page for the selected tile, or a web link, and saves settings flags for
 * tutorial and web hints. Close restores the first button's layout, which a gold pack selection
 * may have turned yellow.
 */
using System.Collections.Generic;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Authentication;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Notifications.GameNotifications;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class NotificationsPage : BaseMainPage
    {
        private Cards.ProgressDetailsCard progressDetailFrame;
        private Cards.FriendCard friendCard;
        private SettingDetailCard basicDetailCard;

        public NotificationsPage()
            : this(false)
        {
        }

        public NotificationsPage(bool constructFromContent)
            : base(constructFromContent)
        {
            // The top menu shows the currency and progress panels; of the action buttons, only the
            // right one is enabled by default.
            MenuVisbilityFlags = TopMenuFlags.Trophies | TopMenuFlags.Level | TopMenuFlags.Roundstreak | TopMenuFlags.GoldPanel | TopMenuFlags.Titanium | TopMenuFlags.OnlinePremiumCurrency;
            ButtonVisibilityFlags = ButtonFlags.Right;
            ShowFilterControl = false;
            ShowPlayerModel = false;
            ShowTitanModel = false;
            ShowTabControl = true;

            // Backing out of this page returns to MainHomePage.
            PreviousPage = typeof(MainHomePage);
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            // All three detail cards share the left panel; OnSelectedTileChanged hides them all
            // and then shows at most one.
            progressDetailFrame = Program.RootScene.GetClonedUIInstance<ProgressDetailsCard>();
            progressDetailFrame.IsNotification = true;
            LeftPanel.Add(progressDetailFrame);
            LeftPanel.Visible = true;

            friendCard = Program.RootScene.GetClonedUIInstance<FriendCard>();
            // The friend card is initialized explicitly after cloning, while the other cards are
            // added as cloned.
            friendCard.InitializeCustomElements();
            LeftPanel.Add(friendCard);

            basicDetailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            LeftPanel.Add(basicDetailCard);

            // The grid filled by UpdatePageContent sits alone in the right panel.
            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            RightPanel.Add(gridCard);
            RightPanel.Visible = true;
        }

        public override void Open()
        {
            base.Open();

            ParentPage.PageHeader = Localization.Get("page_title_notifications");
            
            // Character update states are checked before the grid is rebuilt from the current
            // notifications.
            Program.RootScene.CheckCharacterUpdateStates();
            
            UpdatePageContent();
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // Captured by the fill callback and set to the first tile that qualifies; if it is set
            // by the time FillGrid returns, that tile is selected in the grid.
            BaseTile selectedTile = null;

            FillGrid(false, null, tileList =>
            {
                // Without UserInfo, every notification tile is skipped, but the shortcut tiles and
                // gold pack tiles below are still added.
                if (Program.RootScene.UserInfo != null)
                {
                    foreach (var notification in ParentPage.Notifications)
                    {
                        switch (notification.NotificationType)
                        {
                            case (GameNotificationTypes.UnclaimedAccountReward):

                                // A notification whose object is not the expected subclass adds no
                                // tile; notification types not listed in this switch are ignored.
                                var claimNotification = notification as UnclaimedRewardNotification;
                                if (claimNotification != null)
                                {
                                    var tile = Program.RootScene.GetClonedUIInstance<RewardTile>();
                                    tile.IsNotification = true;
                                    tile.ShowLevelLabel = false;
                                    tile.Reward = claimNotification.UnclaimedReward;

                                    tileList.Add(tile);

                                    if (selectedTile == null)
                                    {
                                        selectedTile = tile;
                                    }
                                }
                                break;
                            case (GameNotificationTypes.FriendInvite):

                                // Each FriendInvite notification adds one FriendTile for every
                                // friend whose state is PendingOutgoing; with none, the
                                // notification adds nothing.
                                var invites = new List<Friend>();
                                foreach (var item in Program.RootScene.FriendManager.Friends)
                                {
                                    if (item.State == FriendState.PendingOutgoing)
                                    {
                                        invites.Add(item);
                                    }
                                }

                                foreach (var friend in invites)
                                {
                                    var tile = Program.RootScene.GetClonedUIInstance<FriendTile>();
                                    tile.Friend = friend;
                                    tileList.Add(tile);

                                    if (selectedTile == null)
                                    {
                                        selectedTile = tile;
                                    }

                                }
                                break;
                            case (GameNotificationTypes.TutorialAdvice):
                                // Video and web hint tiles are added only when the platform
                                // supports a web view, so on other platforms these notifications
                                // produce no tile.
                                if (Settings.SupportsWebView)
                                {
                                    var tutorialNotification = notification as TutorialNotification;
                                    if (tutorialNotification != null)
                                    {
                                        var tile = Program.RootScene.GetClonedUIInstance<VideoTile>();
                                        tile.InitializeCustomElements();
                                        tile.VideoType = tutorialNotification.TutorialId;

                                        tileList.Add(tile);

                                        if (selectedTile == null)
                                        {
                                            selectedTile = tile;
                                        }
                                    }
                                }
                                break;
                            case (GameNotificationTypes.ExternalWebsiteHint):
                                if (Settings.SupportsWebView)
                                {
                                    var hintNotification = notification as WebSiteHintNotification;
                                    if (hintNotification != null)
                                    {
                                        var tile = Program.RootScene.GetClonedUIInstance<WebLinkTile>();
                                        tile.InitializeCustomElements();
                                        tile.LinkType = hintNotification.WebsiteType;

                                        tileList.Add(tile);

                                        if (selectedTile == null)
                                        {
                                            selectedTile = tile;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // The six shortcut tiles are always added, in this order, after the notification
                // tiles. They are never chosen as the initial selection.
                var shopTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                shopTile.SettingPageType = typeof(ItemPacksPage);

                tileList.Add(shopTile);

                var heroesTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                heroesTile.SettingPageType = typeof(HeroesPage);

                tileList.Add(heroesTile);

                var itemsTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                itemsTile.SettingPageType = typeof(ItemsPage);

                tileList.Add(itemsTile);

                var heroesCustomizeTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                heroesCustomizeTile.SettingPageType = typeof(HeroesCustomizePage);

                tileList.Add(heroesCustomizeTile);

                var bundlesTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                bundlesTile.SettingPageType = typeof(BundleShopPage);

                tileList.Add(bundlesTile);

                var donationTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                donationTile.SettingPageType = typeof(DonationPage);

                tileList.Add(donationTile);

                // One tile per gold pack product. The first gold pack replaces the selection if
                // nothing was selected yet or the selected tile is a video tile. For example, with
                // notifications [tutorial, reward] the tutorial tile is recorded first and then
                // replaced by the first gold pack. With [reward, tutorial] the reward tile stays
                // selected.
                foreach (var product in Program.RootScene.ProductManager.GetProducts(PurchaseType.GoldPack))
                {
                    var tile = Program.RootScene.GetClonedUIInstance<GoldPackTile>();
                    tile.UpdateGoldPack(product.Id);

                    tileList.Add(tile);

                    if (selectedTile == null || selectedTile is VideoTile) //Default selection is the first goldpack when no other element is in
                    {
                        selectedTile = tile;
                    }
                }
            });

            if (selectedTile != null)
            {
                gridCard.SelectElement(selectedTile);
            }
        }

        public override void Close()
        {
            base.Close();

            // Undoes the yellow layout that a gold pack selection on a double gold day may have
            // set on the first button.
            if (ParentPage.ButtonBar != null)
            {
                ParentPage.ButtonBar[0].SetLayout(
                    Buttons.ActionButtonLayoutType.Standard);
            }
        }

        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            // Everything that a previous selection may have turned on is reset first, so each
            // branch below only enables what its tile needs.
            progressDetailFrame.Visible = false;
            friendCard.Visible = false;
            basicDetailCard.Visible = false;
            basicDetailCard.SaleVisible = false;
            ParentPage.ButtonBar[2].Visible = false;
            ParentPage.ButtonBar[0].SetLayout(Buttons.ActionButtonLayoutType.Standard);

            var rewardTile = this.selectedTile as RewardTile;
            var friendTile = this.selectedTile as FriendTile;
            var videoTile = this.selectedTile as VideoTile;
            var webTile = this.selectedTile as WebLinkTile;
            var settingTile = this.selectedTile as SettingTile;
            var goldTile = this.selectedTile as GoldPackTile;

            // A reward tile without a Reward falls through to the other checks.
            if (rewardTile != null && rewardTile.Reward != null)
            {
                progressDetailFrame.Visible = true;
                progressDetailFrame.Reward = rewardTile.Reward;
                // Claimed rewards and item rewards show "claim", other rewards show "continue";
                // both open ProgressPage through Button3Clicked.
                if (rewardTile.Reward.IsClaimed || rewardTile.Reward.RewardType == RewardTypes.ItemReward)
                {
                    SetupButton(
                        ParentPage.ButtonBar[2],
                        Localization.Get("button_claim"),
                        true, true);
                }
                else
                {
                    SetupButton(
                        ParentPage.ButtonBar[2],
                        Localization.Get("button_continue"),
                        true, true);
                }
            }
            else if (friendTile != null)
            {
                friendCard.Visible = true;
                friendCard.Friend = friendTile.Friend;
                SetupButton(
                    ParentPage.ButtonBar[2],
                    Localization.Get("button_goto_page"),
                    true, true);
            }
            else if (videoTile != null)
            {
                SetupButton(
                    ParentPage.ButtonBar[2],
                    Localization.Get("button_goto_page"),
                    true, true);

                basicDetailCard.Visible = true;
                basicDetailCard.BigPictureMaterialName = videoTile.BigDetailMaterialName;
                basicDetailCard.TopText = Localization.Get(videoTile.DetailHeaderLocaIdentifier);
                basicDetailCard.BottomText = Localization.Get(videoTile.DetailDescriptionLocaIdentifier);
            }
            else if (webTile != null)
            {
                // A web tile shows its detail card on every platform, but the third button appears
                // only when a web view is supported.
                if (Settings.SupportsWebView)
                {
                    SetupButton(
                        ParentPage.ButtonBar[2],
                        Localization.Get("button_goto_page"),
                        true, true);
                }

                basicDetailCard.Visible = true;
                basicDetailCard.BigPictureMaterialName = webTile.BigDetailMaterialName;
                basicDetailCard.TopText = Localization.Get(webTile.DetailHeaderLocaIdentifier);
                basicDetailCard.BottomText = Localization.Get(webTile.DetailDescriptionLocaIdentifier);
            }
            else if (settingTile != null)
            {
                SetupButton(
                    ParentPage.ButtonBar[2],
                    Localization.Get("button_continue"),
                    true, true);

                // The detail texts and image come from the target page itself, through
                // ISettingDetails; if the page doesn't implement it, only the "continue" button is
                // shown.
                var page = ParentPage.GetPage(settingTile.SettingPageType) as ISettingDetails;
                if (page != null)
                {
                    // On a hero sale, the HeroesPage shortcut gets a sale badge built from
                    // SaleAmount, so an amount of 25 reads "25 %".
                    if (page.GetType() == typeof(HeroesPage) && Program.RootScene.UserInfo.IsHeroSale())
                    {
                        basicDetailCard.SaleVisible = true;
                        basicDetailCard.SaleNumberText = Program.RootScene.UserInfo.SaleAmount + " %";
                    }

                    basicDetailCard.Visible = true;
                    basicDetailCard.BigPictureMaterialName = page.BigDetailMaterialName;
                    basicDetailCard.TopText = Localization.Get(page.DetailHeaderLocaIdentifier);
                    basicDetailCard.BottomText = Localization.Get(page.DetailDescriptionLocaIdentifier);
                }
            }
            else if (goldTile != null)
            {
                // The price shown on the buy button comes from the native price package linked to
                // the product.
                var productManager = Program.RootScene.ProductManager;
                var product = productManager.GetProduct(goldTile.ProductId);
                var package = productManager.GetNativePricePackage(product.NativePriceId);

                if (Program.RootScene.UserInfo.IsDoubleGoldDay())
                {
                    // On a double gold day the buy button turns yellow and the detail card shows
                    // an "x2" badge; Close and the reset above return it to Standard.
                    ParentPage.ButtonBar[0].SetLayout(Buttons.ActionButtonLayoutType.Yellow);
                    basicDetailCard.SaleVisible = true;
                    basicDetailCard.SaleNumberText = "x2";
                }

                // The gold pack is bought with the first button, not the third, which stays hidden
                // for gold tiles.
                SetupButton(
                    ParentPage.ButtonBar[0],
                    Localization.Get("button_buy") + " " + package.LocalizedPrice,
                    true,
                    true,
                    Buttons.ActionButtonState.Dollar);

                basicDetailCard.Visible = true;
                basicDetailCard.BigPictureMaterialName = goldTile.LargeCardPictureName;
                // Product ids 61 and 62 draw their card at a scale of 1.033; every other product
                // uses 1.
                basicDetailCard.Scale = goldTile.ProductId == 62 || goldTile.ProductId == 61 ? 1.033f : 1;


                // The gold amount shown is the product's PurchaseData, doubled on a double gold
                // day, so 500 is displayed as 1000 in both the title and the description.
                int gold = product.PurchaseData;
                if (Program.RootScene.UserInfo.IsDoubleGoldDay())
                {
                    gold *= 2;
                }

                basicDetailCard.TopText = Localization.Get("gold_pack_title", gold.ToString());

                string description = Localization.Get("gold_pack_desc", gold.ToString());
                // A savings line is appended only for a positive bonus percentage.
                if (goldTile.BonusPercentage > 0)
                {
                    description += " " + Localization.Get("gold_pack_save", goldTile.BonusPercentage.ToString());
                }

                basicDetailCard.BottomText = description;           
            }
        }

        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            var goldTile = this.selectedTile as GoldPackTile;

            // A purchase starts only for a gold tile while online. The wait lock is raised just
            // before Purchase.
            if (goldTile != null && Program.RootScene.CheckOnlineState())
            {
                var product = Program.RootScene.ProductManager.GetProduct(goldTile.ProductId);
                var service = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
                Program.RootScene.ActivateWaitLock(false);
                service.Purchase(product);
            }
        }

        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            // The tile type decides the target: a reward opens ProgressPage with that reward
            // preselected, and a friend tile opens FriendPage.
            var rewardTile = this.selectedTile as RewardTile;
            var friendTile = this.selectedTile as FriendTile;
            if (rewardTile != null)
            {
                // SelectedRewardId is set before the switch so that ProgressPage opens on this
                // reward.
                ParentPage.GetPage<ProgressPage>().SelectedRewardId = rewardTile.Reward.RewardId;
                ParentPage.SwitchToPage(typeof(ProgressPage));
            }
            else if (friendTile != null)
            {
                ParentPage.SwitchToPage(typeof(FriendPage));
            }

            var videoTile = this.selectedTile as VideoTile;
            if (videoTile != null)
            {
                var videoPage = ParentPage.GetPage<VideoPage>();
                videoPage.PreselectedVideo = videoTile.VideoType;

                // Choosing the Basic or Advanced tutorial sets the matching Setup flag and saves
                // settings before switching to VideoPage with that video preselected.
                if (videoTile.VideoType == VideoTile.TutorialVideoType.Basic)
                {
                    Setup.DisableTutorialNotification = true;
                    Settings.Save();
                }
                else if (videoTile.VideoType == VideoTile.TutorialVideoType.Advanced)
                {
                    Setup.DisableAdvancedTutorialNotification = true;
                    Settings.Save();
                }

                ParentPage.SwitchToPage(typeof(VideoPage));
            }

            var webTile = this.selectedTile as WebLinkTile;
            if (webTile != null)
            {
                // Only the MultiPlatform link sets a flag and saves settings before the link is
                // opened; other link types just open.
                if (webTile.LinkType == WebLinkTile.WebLinkType.MultiPlatform)
                {
                    Setup.DisablePcVersionNotification = true;
                    Settings.Save();
                }

                webTile.OpenLink();
            }

            var settingTile = this.selectedTile as SettingTile;
            if (settingTile != null)
            {
                // For the HeroesCustomizePage shortcut, the static goToXpBoosterPage flag is set
                // before the switch.
                if (settingTile.SettingPageType == typeof(HeroesCustomizePage))
                {
                    HeroesCustomizePage.goToXpBoosterPage = true;
                }

                ParentPage.SwitchToPage(settingTile.SettingPageType);
            }
        }
    }
}
