/*
 * Shows one hero's details and sells it. Opening fills the right-panel grid with a details card
 * plus skill cards, shows the hero model on the left, and labels the shared bottom button bar as
 * buy for real money, buy for gold (with any sale discount) and tutorial. Open subscribes to
 * user-info changes and Close unsubscribes and restores the gold button's layout. Any user-info
 * change sends the page back to PreviousPage. ProductId is read by UpdatePageContent and by both
 * buy handlers, so it must be set before Open.
 */
using System.Collections.Generic;

using Delta.Engine;
using Delta.Graphics;
using Delta.Platforms.MonoDroid;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Materials;

using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	[UICache()]
	public class HeroDetailsPage : BaseMainPage
	{
		/// <summary>
		/// Looked up in the product manager for both displayed prices and for both purchase paths.
		/// </summary>
		public int		ProductId;

		private ModelViewCard	modelViewCard;
		private HeroDetailsCard	heroDetailCard;

		public	HeroDetailsPage() : this(false)
		{
		}

		public	HeroDetailsPage(bool constructFromContent) : base(constructFromContent)
		{
			MenuVisbilityFlags			= TopMenuFlags.All & ~TopMenuFlags.Home;
			ButtonVisibilityFlags		= ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;
			ShowFilterControl			= false;
			ShowTitanModel				= false;
			ShowTabControl				= true;
			ShowPlayerModel				= true;

			CameraPosition				= new Vector(12.78f, 1.87f, 0.25f);
			CameraTarget				= new Vector(0.68f, 1.92f, 0.81f);

			// Target of back navigation and of OnUserInfoUpdated.
			PreviousPage				= typeof(HeroesPage);
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			// child card of left panel
			modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
			LeftPanel.Add(modelViewCard);
			LeftPanel.Visible = true;

			gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
			gridCard.RowCount = 1;
			gridCard.ColumnCount = 1;
			RightPanel.Add(gridCard);

			heroDetailCard = Program.RootScene.GetClonedUIInstance<HeroDetailsCard>();
			// The grid takes over the details card's material name, and the card's own material is
			// cleared so it sits inside the grid without one.
			gridCard.DefaultMaterial.Name	= heroDetailCard.DefaultMaterial.Name;
			heroDetailCard.DefaultMaterial	= null;

			RightPanel.Visible = true;
		}

		public override void Open()
		{
			base.Open();

			UpdatePageContent();

			// UserInfo may be null here, so the subscription is guarded; Close guards its
			// unsubscribe the same way.
			if (Program.RootScene.UserInfo != null)
			{
				Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;
			}
		}

		public override void UpdatePageContent()
		{
			base.UpdatePageContent();

			if (ParentPage != null)
			{
				ParentPage.PageHeader = Localization.Get("page_title_hero_details");
			}

			modelViewCard.Visible = true;

			var		heroData		= Program.RootScene.CharacterData.HeroData;
			var		skinData		= Program.RootScene.CharacterData.SkinData;

			gridCard.Visible = true;			
			// The callback builds the grid's tiles in order: the details card first, then one
			// skill card per skill index.
			FillGrid(false, null, delegate (List<BaseElement> tileList)
			{
				tileList.Add(heroDetailCard);
				heroDetailCard.UpdatePageContent();

				if (heroData.SkillList != null)
				{
					// The bound is Count - 1, so with 4 skills cards are made for indices 0, 1 and
					// 2.
					for (int cnt = 0; cnt < heroData.SkillList.Count - 1; cnt++)
					{
						var	skillDescriptionCard				= Program.RootScene.GetClonedUIInstance<SkillDescriptionCard>();
						skillDescriptionCard.DefaultMaterial	= null;
						skillDescriptionCard.SkillIndex			= cnt;
						skillDescriptionCard.UpdatePageContent();

						tileList.Add(skillDescriptionCard);
					}
				}
			});
			// Keeps the details card as the selected tile after the grid is refilled.
			gridCard.SelectElement(heroDetailCard);

			modelViewCard.UpdateHero(heroData, skinData, Program.RootScene.CharacterData, false, true);

			// setup buttons of bottom panel
			var	productManager		= Program.RootScene.ProductManager;
			// The product's NativePriceId selects a native price package, whose LocalizedPrice
			// labels button 0.
			var	productIdNative		= productManager.GetNativePricePackage(productManager.GetProduct(ProductId).NativePriceId);
			var	priceTextNative		= productIdNative.LocalizedPrice;

			SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + priceTextNative, true, true, ActionButtonState.Dollar);

			var	goldPrice	= productManager.GetProduct(ProductId).GoldPrice;
			// The discount applies only during a hero sale and only when the package names this
			// ProductId as affected. Example: GoldPrice 1000 with SaleAmount 25 gives 1000 * 0.75
			// = 750; the int cast drops any fraction.
			if (Program.RootScene.UserInfo.IsHeroSale() && productIdNative.ProductIdAffectedBySale == ProductId)
			{
				goldPrice		= (int)(goldPrice * (1f - Program.RootScene.UserInfo.SaleAmount / 100f));
			}
			SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_buy") + " " + goldPrice, true, true, ActionButtonState.Gold);
			bool	enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= goldPrice;
			// Below the price the gold button switches to the NotEnough layout; Close resets it.
			ParentPage.ButtonBar[1].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.NotEnough);

			SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_tutorial"), Settings.SupportsWebView, true, ActionButtonState.None);
		}

		public override void Close()
		{
			base.Close();

			if (ParentPage.ButtonBar != null)
			{
				// Button 1 gets the standard layout back, because the button bar is shared with
				// other pages.
				ParentPage.ButtonBar[1].SetLayout(ActionButtonLayoutType.Standard);
			}

			if (Program.RootScene.UserInfo != null)
			{
				Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
			}
			ParentPage.ButtonBar[2].ActionState = ActionButtonState.None;
		}

		public override void Button1Clicked(BaseControl sender)
		{
			base.Button1Clicked(sender);

			if (Program.RootScene.CheckOnlineState())
			{
				var			product		= Program.RootScene.ProductManager.GetProduct(ProductId);
				IPurchaseManager	purchaseService	= Program.RootScene.GetPurchaseService(PurchaseServices.Default);

				// Holds the wait lock while the store purchase for the product runs.
				Program.RootScene.ActivateWaitLock(false);
				purchaseService.Purchase(product);
			}
		}

		public override void Button2Clicked(BaseControl sender)
		{
			base.Button2Clicked(sender);

			// A button whose material name starts with "Yellow" opens notifications instead of
			// buying; otherwise a gold purchase request is sent to the server when online.
			if (sender.DefaultMaterial.Name.StartsWith("Yellow"))
			{
				// view notifications
				ParentPage.SwitchToPage(typeof(NotificationsPage));
			}
			else if (Program.RootScene.CheckOnlineState())
			{
				Program.RootScene.ActivateWaitLock();
				Program.RootScene.NetworkClient.SendPurchaseProduct(ProductId, Program.RootScene.TrackingInfo);
			}
		}

		public override void Button3Clicked(BaseControl sender)
		{
			base.Button3Clicked(sender);

			if (Application.Window != null)
			{
				HeroData	heroData	= Program.RootScene.CharacterData.HeroData;
				if (!string.IsNullOrEmpty(heroData.HeroWebUrl))
				{
					bool				success		= true;
					MonoDroidActivity	activity	= MonoDroidActivity.Current;
					if (activity != null)
					{
						// The result of Play is inverted: the website is opened only when Play
						// returns false. With no current activity success stays true, so the
						// website opens whenever web views are supported.
						success		= !activity.YouTubeHelper.Play(heroData.HeroWebUrl);
					}

					if (success && Settings.SupportsWebView)
					{
						Program.OpenWebsite(heroData.HeroWebUrl);
					}
				}
			}
		}

		/// <summary>
		/// Leaves the page on every user-info change, returning to PreviousPage.
		/// </summary>
		private void OnUserInfoUpdated()
		{
			ParentPage.SwitchToPage(PreviousPage);
		}
	}
}
