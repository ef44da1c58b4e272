/*
 * Shows one titan: its 3D model through a ModelViewCard, a localized description, and buy buttons
 * for real money or gold when the player has no user data for the titan. Callers set TitanData,
 * TitanUserData and ProductId before Open, because UpdatePageContent dereferences them. Open
 * subscribes to the user info changed event and Close unsubscribes; any user info change sends the
 * page back to PreviousPage (TitansPage).
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICacheAttribute]
    public class TitanDetailsPage : BaseMainPage
    {
        public TitanData TitanData;
        public UserEquipmentData TitanUserData;
        public int ProductId;

        private ModelViewCard modelViewCard;
        private DescriptionCard titanDescriptionCard;

        private TitanTile titanTile;
        /// <summary>
        /// Equipped means user data exists and its CharacterId is not -1.
        /// </summary>
        private bool IsTitanEquipped => (this.TitanUserData != null) && (this.TitanUserData.CharacterId != -1);

        public TitanDetailsPage() : this(false)
        {
        }

        public TitanDetailsPage(bool constructFromContent) : base(constructFromContent)
        {
            // Fixed camera placement and flags for the titan model view. Back navigation targets
            // TitansPage.
            this.MenuVisbilityFlags = TopMenuFlags.Shop | TopMenuFlags.Titans | TopMenuFlags.Heroes | TopMenuFlags.Items | TopMenuFlags.Skills; 
            this.ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;
            this.ShowFilterControl = false;
            this.ShowPlayerModel = false;
            this.ShowTitanModel = true;
            this.ShowTabControl = false;
            this.CameraPosition = new Vector(12.78f, 1.87f, 0.25f);
            this.CameraTarget = new Vector(0.68f, 1.92f, 0.81f);
            this.PreviousPage = typeof(TitansPage);
        }

        public override void Open()
        {
            base.Open();
            // Content is built before subscribing, and the subscription is skipped when UserInfo
            // is null.
            this.UpdatePageContent();
            // register to the user info changed event
            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent += this.OnUserInfoUpdated;
            }
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();
            if (this.ParentPage != null)
            {
                this.ParentPage.PageHeader = Localization.Get("page_title_titan_details");
            }

            // The tile is recreated only when there is none or it holds a different TitanData
            // instance; otherwise the existing tile is reused.
            if ((this.titanTile == null) || (this.titanTile.TitanData != this.TitanData))
            { 
                this.titanTile = Program.RootScene.GetClonedUIInstance<TitanTile>();
                this.titanTile.TitanData = this.TitanData;
                this.titanTile.TitanUserData = this.TitanUserData;
                this.titanTile.ProductId = this.ProductId;
            }
            base.ParentPage.UpdatePlayerAndTitanModels(this.TitanData.Id, -1, -1);
            this.modelViewCard.Visible = true;
            this.modelViewCard.UpdateTitan(this.titanTile);

            this.titanDescriptionCard.Visible = true;
            // The description key is derived from the name key, so a key such as "titan_name_x" is
            // looked up as "titan_desc_x".
            this.titanDescriptionCard.DescriptionText = Localization.Get(this.TitanData.NameLocaIdentifier.Replace("_name_", "_desc_"));

            this.ParentPage.ButtonBar[0].Visible = false;
            this.ParentPage.ButtonBar[1].Visible = false;
            this.ParentPage.ButtonBar[2].Visible = false;
            // All three slots stay hidden unless there is no user data for this titan, in which
            // case the Dollar, Gold and OK buttons are set up.
            if (!this.IsTitanEquipped && (this.TitanUserData == null)) 
            {
                var productManager = Program.RootScene.ProductManager;
                var priceData = productManager.GetNativePricePackage(productManager.GetProduct(this.ProductId).NativePriceId);
                // Slot 0 turns yellow only during a hero sale whose price package names this
                // product as affected by the sale.
                if (Program.RootScene.UserInfo.IsHeroSale() && (priceData.ProductIdAffectedBySale == this.ProductId))
                {
                    this.ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Yellow);
                }
                SetupButton(this.ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + priceData.LocalizedPrice, true, true, ActionButtonState.Dollar);
                SetupButton(this.ParentPage.ButtonBar[1], Localization.Get("button_buy") + " " + productManager.GetProduct(this.ProductId).GoldPrice, true, true, ActionButtonState.Gold);
                SetupButton(this.ParentPage.ButtonBar[2], Localization.Get("button_ok"));
            }
        }

        public override void Close()
        {
            base.Close();
            if (this.ParentPage.ButtonBar != null)
            {
                // The button bar belongs to the parent page, so the yellow sale layout is reset
                // here or it would persist on other pages.
                this.ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);
            }
            if (Program.RootScene.UserInfo != null)
            {
                // unregister the callback
                Program.RootScene.UserInfo.UserInfoChangedEvent -= this.OnUserInfoUpdated;
            }
        }

        /// <summary>
        /// Navigates back to PreviousPage on any user info change.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            this.ParentPage.SwitchToPage(base.PreviousPage);
        }

        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);
            // Real-money purchase through the default purchase service. The wait lock is activated
            // with false before Purchase is called, and only when CheckOnlineState passes.
            if (Program.RootScene.CheckOnlineState())
            {
                var product = Program.RootScene.ProductManager.GetProduct(this.ProductId);
                var purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
                Program.RootScene.ActivateWaitLock(false);
                purchaseService.Purchase(product);
            }
        }

        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
            // Gold purchase is sent to the server with the tracking info, behind the wait lock and
            // the online check.
            if (Program.RootScene.CheckOnlineState())
            {
                Program.RootScene.ActivateWaitLock();
                Program.RootScene.NetworkClient.SendPurchaseProduct(this.ProductId, Program.RootScene.TrackingInfo);
            }
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            // Slot 2 ("OK") behaves like pressing back on the parent page.
            this.ParentPage.OnBackPressed(sender);
        }
        
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            // The model card fills the left panel and the description card the right; the
            // description stays hidden until UpdatePageContent shows it.
            this.modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
            this.LeftPanel.Add(this.modelViewCard);
            this.LeftPanel.Visible = true;
            this.titanDescriptionCard = Program.RootScene.GetUIInstance<DescriptionCard>();
            this.titanDescriptionCard.Visible = false;
            this.RightPanel.Add(this.titanDescriptionCard);
            this.RightPanel.Visible = true;
        }
    }
}
