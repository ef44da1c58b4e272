/*
 * Shows the player's account screen inside a parent page, with a medal card on the left panel and
 * an account card on the right. The constructor sets which top menu parts and bottom buttons
 * appear and makes Back return to the settings page. InitializeCustomElements has to run before
 * Open, because Open calls UpdatePageContent, which touches both cards. The bottom bar offers
 * logout and, when the engine reports web-view support, a link to a top-100 ranking site. The
 * ISettingDetails properties return fixed material and localization key names.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes.Pages;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class AccountPage : BaseMainPage, ISettingDetails
    {
        private MedalCard medalCard;
        private AccountCard accountCard;

        public AccountPage() : this(false) { }
        public AccountPage(bool constructFromContent) : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
            ButtonVisibilityFlags = ButtonFlags.Right;
            ShowFilterControl = false;
            PreviousPage = typeof(SettingsPage);
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            LeftPanel.Visible = true;
            medalCard = Program.RootScene.GetClonedUIInstance<MedalCard>();
            medalCard.Visible = true;
            LeftPanel.Add(medalCard);

            RightPanel.Visible = true;
            accountCard = Program.RootScene.GetClonedUIInstance<AccountCard>();
            accountCard.Visible = true;
            RightPanel.Add(accountCard);
        }

        public override void Open()
        {
            base.Open();

            if (ParentPage != null)
            {
                ParentPage.PageHeader = Delta.UserInterface.I18n.Localization.Get("page_title_account");
            }

            UpdatePageContent();
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // Slot 2 carries the label for the logout action in Button3Clicked, and slot 0 the
            // label for the ranking link in Button1Clicked.
            SetupButton(ParentPage.ButtonBar[2], Delta.UserInterface.I18n.Localization.Get("button_logout"));

            // Without web-view support, slot 0 gets no label from this method.
            if (Delta.Engine.Settings.SupportsWebView)
            {
                SetupButton(ParentPage.ButtonBar[0], Delta.UserInterface.I18n.Localization.Get("button_top100"));
            }

            // Both cards are made visible again on every content update, not only once at
            // creation.
            accountCard.Visible = true;
            medalCard.Visible = true;
        }

        public string BigDetailMaterialName
        {
            get { return "LargepicAccount"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "account_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "account_desc"; }
        }


        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);
            // The base handler runs first, then the ranking page opens through
            // Program.OpenWebsite.
            Program.OpenWebsite("http://www.league-portal.example/League/Top100/");
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            // Logout goes through the root scene after the base button handling.
            Program.RootScene.Logout();
        }
    }
}
