/*
 * Lists the purchasable supporter bundles and one donation entry in a grid, shows a matching
 * detail card on the left for the selected tile, and turns action-button clicks into a purchase or
 * a switch to the donation page. InitializeCustomElements must run first, because it creates the
 * details card, the donation card and the grid that the other methods use. Open sets the header,
 * builds the grid and subscribes to user-info changes, and Close removes that subscription.
 * Selecting a tile hides both buttons and both cards, then shows only the ones that fit the tile
 * type, and the button handlers read the same grid selection again.
 */
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;
using Delta.UserInterface.I18n;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	[UICache]
	public class BundleShopPage : BaseMainPage, ISettingDetails
	{
		/// <summary>
		/// The three ISettingDetails properties give the image material and the localization keys
		/// used when this page is shown as an entry in a settings-style detail view.
		/// </summary>
		public string BigDetailMaterialName
		{
			get { return "LargepicBundles"; }
		}

		public string DetailHeaderLocaIdentifier
		{
			get { return "bundle_shop_tile"; }
		}

		public string DetailDescriptionLocaIdentifier
		{
			get { return "bundle_shop_desc"; }
		}

		public BundleShopPage() : this(false) { }

		public BundleShopPage(bool constructFromContent) : base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;
			ShowFilterControl = false;

			// Target of the back navigation from this page.
			PreviousPage = typeof(NotificationsPage);
		}

		public override void Open()
		{
			base.Open();
			// The header is set only when a parent page with a button bar exists, so opening
			// without one skips it instead of failing.
			if (ParentPage != null && ParentPage.ButtonBar != null)
			{
				ParentPage.PageHeader = Localization.Get("page_title_supporter");
			}
			UpdatePageContent();
			if (Program.RootScene.UserInfo != null)
			{
				// Each Open adds the handler and each Close removes it, so the two calls must stay
				// paired or the handler would be attached more than once.
				Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;
			}
		}

		public override void UpdatePageContent()
		{
			base.UpdatePageContent();
			// The callback below sets this variable, and it is read after FillGrid returns, so a
			// bundle gets selected only if FillGrid runs the callback before returning.
			BundleTile firstBundle = null;
			FillGrid(false, null, tileList =>
			{
				// Only bundle products with a non-null PurchaseBundle marked SupporterPack get a
				// tile. All of them share the same fixed text keys and materials, so two matches
				// would look the same and differ only in their Product.
				foreach (Product bundleProduct in Program.RootScene.ProductManager.GetProducts(PurchaseType.Bundle))
				{
					if (bundleProduct.PurchaseBundle != null && bundleProduct.PurchaseBundle.SupporterPack)
					{
						var bundleData = new BundleData();
						bundleData.NameLocaIdentifier = "bundle_supporter";
						bundleData.Description = "bundle_supporter_desc";
						bundleData.TileMaterialName = "BundleSupporter";
						bundleData.CardMaterialName = "LargepicBundleSupporter";

						BundleTile bundleTile = Program.RootScene.GetClonedUIInstance<BundleTile>();
						bundleTile.BundleData = bundleData;
						bundleTile.Product = bundleProduct;
						// Called after BundleData and Product are assigned, so the tile's state is
						// computed from the values it will display.
						bundleTile.UpdateEquipmentState();
						tileList.Add(bundleTile);

						if (firstBundle == null)
						{
							firstBundle = bundleTile;
						}
					}
				}

				// The donation tile is added after all bundle tiles, even when no bundle matched,
				// so the grid always has at least this entry.
				var donationTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
				donationTile.SettingPageType = typeof(DonationPage);
				tileList.Add(donationTile);
			});
			// Selecting the first bundle brings up its detail card and buy button at once. With no
			// bundles, nothing is selected here and both cards stay hidden.
			if (firstBundle != null)
			{
				gridCard.SelectElement(firstBundle);
			}
		}

		public override void Close()
		{
			base.Close();
			if (Program.RootScene.UserInfo != null)
			{
				Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
			}
			// Clears the Dollar state that selecting a bundle put on the Neutral button, so the
			// state does not carry over to the next page.
			ParentPage.ButtonBar[(int)ActionButtonType.Neutral].ActionState = ActionButtonState.None;
		}

		protected override void OnSelectedTileChanged(BaseControl sender)
		{
			base.OnSelectedTileChanged(sender);
			// Everything is hidden first, so a tile of any other type, or a DonationPage-less
			// setting tile, leaves no card or button from the previous selection visible.
			ParentPage.ButtonBar[(int)ActionButtonType.Neutral].Visible = false;
			ParentPage.ButtonBar[(int)ActionButtonType.Special].Visible = false;
			detailsCard.Visible = false;
			donationCard.Visible = false;
			var selectedTile = sender as BundleTile;
			var selectedSettingTile = sender as SettingTile;
			if (selectedTile != null)
			{
				// The price is looked up through the tile product's NativePriceId, and the button
				// label joins the localized buy text, a space and that localized price. The
				// argument after true is the negation of IsEarlySupporter, so it is false for an
				// early supporter.
				NativePricePackage product = Program.RootScene.ProductManager.GetNativePricePackage(selectedTile.Product.NativePriceId);
				detailsCard.Visible = true;
				detailsCard.SetStatus();
				SetupButton(ParentPage.ButtonBar[(int)ActionButtonType.Neutral],
					Localization.Get("button_buy") + " " + product.LocalizedPrice, true, !Program.RootScene.UserInfo.IsEarlySupporter, ActionButtonState.Dollar);
				detailsCard.Price = product.LocalizedPrice;
			}
			else if (selectedSettingTile != null)
			{
				// Only the setting tile that points to DonationPage shows the donation card and
				// the Continue button on the Special slot.
				if (selectedSettingTile.SettingPageType == typeof(DonationPage))
				{
					donationCard.State = DonationPage.DonationPageState.Default;
					donationCard.UpdateDonationData();
					donationCard.Visible = true;
					SetupButton(ParentPage.ButtonBar[(int)ActionButtonType.Special], Localization.Get("button_continue"), true);
				}
			}
		}

		/// <summary>
		/// The purchase starts only when the online check passes and the grid selection is a bundle
		/// tile. The wait lock is activated before Purchase is called.
		/// </summary>
		public override void Button1Clicked(BaseControl sender)
		{
			base.Button1Clicked(sender);
			if (Program.RootScene.CheckOnlineState())
			{
				BundleTile bundleTile = gridCard.SelectedElement as BundleTile;
				if (bundleTile != null)
				{
					IPurchaseManager purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
					Program.RootScene.ActivateWaitLock(false);
					purchaseService.Purchase(bundleTile.Product);
				}
			}
		}

		/// <summary>
		/// Button 3 is the Special slot shown for the donation tile, and it navigates to
		/// DonationPage only while that tile is selected.
		/// </summary>
		public override void Button3Clicked(BaseControl sender)
		{
			base.Button3Clicked(sender);
			var settingTile = gridCard.SelectedElement as SettingTile;
			if (settingTile != null)
			{
				if (settingTile.SettingPageType == typeof(DonationPage))
				{
					ParentPage.SwitchToPage(typeof(DonationPage));
				}
			}
		}

		private void OnUserInfoUpdated()
		{
			// The handler only marks a refresh as pending and does not rebuild the grid inside the
			// event.
			refreshPending = true;
		}

		/// <summary>
		/// Both cards go into the left panel and are switched through their Visible flags, and the
		/// grid fills the right panel.
		/// </summary>
		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			detailsCard = Program.RootScene.GetClonedUIInstance<BundleCard>();
			detailsCard.Visible = false;
			LeftPanel.Visible = true;
			LeftPanel.Add(detailsCard);

			donationCard = Program.RootScene.GetClonedUIInstance<DonationCard>();
			// The donation card's own elements are initialized here before UpdateDonationData is
			// called on a later selection.
			donationCard.InitializeCustomElements();
			donationCard.Visible = false;
			LeftPanel.Add(donationCard);

			gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();

			RightPanel.Add(gridCard);
			RightPanel.Visible = true;
		}

		private BundleCard detailsCard;
		private DonationCard donationCard;
	}
}
