/*
 * Runs a donation page with three states, shown through a left donation card, a right description
 * card and the parent page's three-button bar. Open resets the state to Default and calls
 * UpdatePageContent, which re-reads the donation products, hides every bar button and then sets up
 * the buttons and text for the current state. Each ButtonNClicked handler branches on the same
 * state: it either advances the state and refreshes, starts a purchase, or leaves the page. Open
 * subscribes to the user info change event and Close unsubscribes. A change that arrives after a
 * successful donation moves the page to Thank.
 */
using Delta.Multimedia.BitmapProvider;
using Delta.Multimedia.Styling;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;

using Delta.Engine;
using Delta.UserInterface.Controls.Panels;
using Delta.UserInterface.Layout;
using Delta.UserInterface.Styling;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Represents the donation page.
    /// </summary>
    [UICache()]
    public class DonationPage : BaseMainPage, ISettingDetails
    {
        /// <summary>
        /// Fixed material and localization keys returned for the ISettingDetails contract.
        /// </summary>
        public string BigDetailMaterialName => "LargepicDonate";
        public string DetailHeaderLocaIdentifier => "donate_title";
        public string DetailDescriptionLocaIdentifier => "donate_desc";

        public enum DonationPageState
        {
            /// <summary>
            /// Default status view.
            /// </summary>
            Default,

            /// <summary>
            /// Shows one priced donate button per available donation product. The page enters this
            /// state from Default through the first button and leaves it only via OnUserInfoUpdated
            /// or by reopening.
            /// </summary>
            Donate,
    
            /// <summary>
            /// A donation has been made successfully.
            /// </summary>
            Thank
        }

        /// <summary>
        /// Selects which text and buttons UpdatePageContent builds and what each button click does.
        /// </summary>
        DonationPageState PageState;

        private DonationCard donationCard;
        private DescriptionCard descriptionCard;
       
        /// <summary>
        /// Creates the donation page instance.
        /// </summary>
        public DonationPage()
            : this(false)
        {
        }

        /// <summary>
        /// Creates the donation page instance.
        /// </summary>
        public DonationPage(bool constructFromContent)
            : base(constructFromContent)
        {
            // The top menu shows money, score multiplier and settings, and all bar buttons are
            // enabled for this page.
            MenuVisbilityFlags = TopMenuFlags.Money | TopMenuFlags.ScoreMulti | TopMenuFlags.Settings;
            ButtonVisibilityFlags = ButtonFlags.All;
            PreviousPage = typeof(MainHomePage);

            PageState = DonationPageState.Default;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            LeftPanel.Visible = true;
            RightPanel.Visible = true;

            // Cloned instances are used, so each page owns its own cards. The donation card is
            // initialized before it is added to the left panel.
            donationCard = Program.RootScene.GetClonedUIInstance<DonationCard>();
            donationCard.InitializeCustomElements();
            donationCard.Visible = true;
            LeftPanel.Add(donationCard);

            descriptionCard = Program.RootScene.GetClonedUIInstance<DescriptionCard>();
            descriptionCard.Visible = true;
            RightPanel.Add(descriptionCard);

        }

        public override void Open()
        {
            base.Open();

            // The header is set only when a parent page exists.
            if(ParentPage != null)
              ParentPage.PageHeader = Localization.Get("page_title_donation");

            // Reopening always starts at Default, even if the page was last left in Thank.
            PageState = DonationPageState.Default;
            UpdatePageContent();

            ParentPage.UpdatePlayerAndTitanModels();

            if (Program.RootScene.UserInfo != null)
            {
                // Paired with the removal in Close.
                Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;
            }
        }

        public override void Close()
        {
            base.Close();
            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
            }
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // All three buttons are hidden first because some states set up only some of them.
            // Thank configures buttons 0 and 2, so button 1 stays hidden.
            ParentPage.ButtonBar[0].Visible = false;
            ParentPage.ButtonBar[1].Visible = false;
            ParentPage.ButtonBar[2].Visible = false;
            donationCard.State = PageState;
            donationCard.UpdateDonationData();

            // The product references are cleared and found again on every refresh. A product
            // missing from the current list leaves its slot null, and the matching click handler
            // then does nothing in Donate.
            donate1Product = null;
            donate5Product = null;
            donate10Product = null;

            // Slot 0, 1 and 2 receive the localized price of product 28, 29 and 30. A slot stays
            // null if its product is not found.
            string[] loca = new string[3];

            var donations = Program.RootScene.ProductManager.GetProducts(PurchaseType.Donation);
            foreach (var product in donations)
            {
                var nativePricePackage = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);
                // Product id 28 maps to slot 0 and Button1, id 29 to slot 1 and Button2, and id 30
                // to slot 2 and Button3.
                if (product.Id == 28)
                {
                    donate1Product = product;
                    loca[0] = nativePricePackage.LocalizedPrice;
                }
                if (product.Id == 29)
                {
                    donate5Product = product;
                    loca[1] = nativePricePackage.LocalizedPrice;
                }
                if (product.Id == 30)
                {
                    donate10Product = product;
                    loca[2] = nativePricePackage.LocalizedPrice;
                }

            }

            switch (PageState)
            {
                case DonationPageState.Default:
                    descriptionCard.DescriptionText = Localization.Get("info_donate_default");
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_donate"), true, true, ActionButtonState.None);
                    // Passes Settings.SupportsWebView in place of the fixed true that the other
                    // two buttons get.
                    SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_share"), Delta.Engine.Settings.SupportsWebView, true, ActionButtonState.None);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_rate_us"), true, true, ActionButtonState.None);

                    break;

                case DonationPageState.Donate:
                    // Supplies the format arguments for the localized vote text: the three prices
                    // in slot order, then the three fixed strings in the order given.
                    string[] loca2 = new string[] { loca[0], loca[1], loca[2], "1", "10", "30" };
                    descriptionCard.DescriptionText = Localization.Get("info_donate_vote", loca2);

                    foreach (var product in donations)
                    {
                        // Any product id other than 28, 29 or 30 keeps -1 and fails the range
                        // check, so it gets no button. Product 29, for example, gives id 1, and
                        // ButtonBar[1] is labeled with the donate text, a space and loca[1].
                        int id = -1;
                        if (product.Id == 28)
                        {
                            id = 0;
                        }
                        if (product.Id == 29)
                        {
                            id = 1;
                        }
                        if (product.Id == 30)
                        {
                            id = 2;
                        }

                        if (id >= 0 && id < loca.Length)
                        {
                            var nativePricePackage = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);

                            SetupButton(ParentPage.ButtonBar[id], Localization.Get("button_donate") + " " + loca[id], true, true, ActionButtonState.Dollar);
                        }
                    }

                    break;

                case DonationPageState.Thank:
                    descriptionCard.DescriptionText = Localization.Get("info_donate_thanks");
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_vote"), true, true, ActionButtonState.None);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_continue"), true, true, ActionButtonState.None);
                    break;
            }
        }

        Product donate1Product;
        Product donate5Product;
        Product donate10Product;

        /// <summary>
        /// In Default this moves to Donate and rebuilds the page. In Donate it buys the first
        /// donation product. In Thank it opens the vote website.
        /// </summary>
        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);
            switch (PageState)
            {
                case DonationPageState.Default:
                    PageState = DonationPageState.Donate;
                    UpdatePageContent();
                    break;
                case DonationPageState.Donate:
                    if (donate1Product != null)
                    {
                        var purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);

                        // The wait lock is raised before the purchase starts. The result is not
                        // handled here; it surfaces later through OnUserInfoUpdated.
                        Program.RootScene.ActivateWaitLock(false);

                        purchaseService.Purchase(donate1Product);
                    }
                    break;
                case DonationPageState.Thank:
                    Program.OpenWebsite("http://www.vote-site.example/vote/");
                    break;
            }
        }

        /// <summary>
        /// In Default this opens the share link. In Donate it buys the second donation product. It
        /// has no action in Thank, where this button is hidden.
        /// </summary>
        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
            switch (PageState)
            {
                case DonationPageState.Default:
                    Program.OpenWebsite("https://www.facebook.com/sharer/sharer.php?u=share-site.example");
                    break;

                case DonationPageState.Donate:
                    if (donate5Product != null)
                    {
                        var purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);

                        Program.RootScene.ActivateWaitLock(false);

                        purchaseService.Purchase(donate5Product);
                    }
                    break;
            }
        }

        /// <summary>
        /// In Default this records a rating and opens the store page. In Donate it buys the third
        /// donation product. In Thank it returns to the home page.
        /// </summary>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            switch(PageState)
            {
                case DonationPageState.Default:
                    var info = Program.RootScene.UserInfo;
                    // HasRated is set locally whether or not the client is online. The last rated
                    // level and version are sent to the server only when CheckOnlineState reports
                    // online.
                    info.HasRated = true;
                    if (Program.RootScene.CheckOnlineState())
                    {
                        Program.RootScene.NetworkClient.SendUpdateRateInformation(info.LastLevelRated, info.LastVersionRated);
                    }
                    Delta.Engine.Application.Window.OpenWebsite("https://play.google.com/store/apps/details?id=APP_PACKAGE_ID&referrer=utm_source%3Dandroid%26utm_medium%3Ddonation%26anid%3Dadmob");
                    break;
                case DonationPageState.Donate:
                    if (donate10Product != null)
                    {
                        var purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);

                        Program.RootScene.ActivateWaitLock(false);

                        purchaseService.Purchase(donate10Product);
                    }
                    break;
                case DonationPageState.Thank:
                    ParentPage.SwitchToPage(typeof(MainHomePage));

                    break;
            }
           
        }

        /// <summary>
        /// Runs on every user info change but acts only when the root scene reports a successful
        /// donation purchase. The flag is cleared before switching to Thank, so later unrelated
        /// changes do not trigger the Thank state again.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            if(Program.RootScene.SuccessfulDonationPurchaseOccured)
            {
                
                Program.RootScene.SuccessfulDonationPurchaseOccured = false;
                PageState = DonationPageState.Thank;
                UpdatePageContent();
            }
        }
        
    }
}
