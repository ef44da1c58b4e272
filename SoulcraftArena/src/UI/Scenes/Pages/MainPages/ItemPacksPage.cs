using System.Collections.Generic;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Network;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The shop's item card packs; opened from the shop section of the notifications page like the
	/// bundle shop. Sells the item crate for gold; the crate arrives as an unclaimed item reward.
	/// </summary>
	[UICache]
	public class ItemPacksPage : BaseMainPage, ISettingDetails
	{
		private SettingDetailCard detailCard;

		public string BigDetailMaterialName
		{
			get { return "ItemcardpackLarge"; }
		}

		public string DetailHeaderLocaIdentifier
		{
			get { return "page_title_item_packs"; }
		}

		public string DetailDescriptionLocaIdentifier
		{
			get { return "item_packs_tile"; }
		}

		public ItemPacksPage() : this(false)
		{
		}

		public ItemPacksPage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.Left;
			ShowFilterControl = false;
			PreviousPage = typeof(NotificationsPage);
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			detailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
			detailCard.Visible = false;
			LeftPanel.Add(detailCard);
			LeftPanel.Visible = true;

			gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
			RightPanel.Add(gridCard);
			RightPanel.Visible = true;
		}

		public override void Open()
		{
			base.Open();
			if (ParentPage != null && ParentPage.ButtonBar != null)
			{
				ParentPage.PageHeader = Localization.Get("page_title_item_packs");
			}
			UpdatePageContent();
			if (Program.RootScene.UserInfo != null)
			{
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
			// Undoes the not sufficient look before another page reuses the button bar.
			ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);
		}

		/// <summary>
		/// One tile: the item crate (the large pack), selected at once.
		/// </summary>
		public override void UpdatePageContent()
		{
			base.UpdatePageContent();
			FillGrid(false, null, delegate(List<BaseElement> tileList)
			{
				ItemPackTile crateTile = Program.RootScene.GetClonedUIInstance<ItemPackTile>();
				crateTile.ItemPackId = 1;
				crateTile.UpdateEquipmentState();
				tileList.Add(crateTile);
			});
		}

		protected override void OnSelectedTileChanged(BaseControl sender)
		{
			base.OnSelectedTileChanged(sender);

			ItemPackTile packTile = selectedTile as ItemPackTile;
			detailCard.Visible = packTile != null;

			if (packTile != null)
			{
				detailCard.BigPictureMaterialName = packTile.BigMaterialName;
				detailCard.TopText = Localization.Get(DetailHeaderLocaIdentifier);
				detailCard.BottomText = Localization.Get(DetailDescriptionLocaIdentifier);

				// The same gold amount is checked in Button1Clicked.
				SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " (" + SCClient.ItemCrateCostInGold + ")", true, true, ActionButtonState.Gold);
				ParentPage.ButtonBar[0].SetLayout(Program.RootScene.UserInfo.Gold >= SCClient.ItemCrateCostInGold ?
					ActionButtonLayoutType.Standard : ActionButtonLayoutType.NotSufficient);
			}
		}

		/// <summary>
		/// Buys the crate when the gold suffices; the wait lock ends with the user info the server
		/// sends after the purchase.
		/// </summary>
		public override void Button1Clicked(BaseControl sender)
		{
			base.Button1Clicked(sender);

			if (selectedTile is ItemPackTile && Program.RootScene.UserInfo.Gold >= SCClient.ItemCrateCostInGold &&
				Program.RootScene.CheckOnlineState())
			{
				Program.RootScene.ActivateWaitLock();
				Program.RootScene.NetworkClient.SendPurchaseProduct(SCClient.ItemCrateBoughtProductId, Program.RootScene.TrackingInfo);
			}
		}

		private void OnUserInfoUpdated()
		{
			refreshPending = true;
		}
	}
}
