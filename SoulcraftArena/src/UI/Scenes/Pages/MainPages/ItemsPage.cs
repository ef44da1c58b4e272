using System.Collections.Generic;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The player's items; opened from the hero customizing, progress and notifications pages.
	/// When the customizing page handed over an item slot, choosing an item opens the crafting
	/// page to equip it there.
	/// </summary>
	[UICache]
	public class ItemsPage : BaseMainPage
	{
		private ItemDetailsCard itemDetailCard;

		public ItemsPage() : this(false)
		{
		}

		public ItemsPage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.Right;
			ShowFilterControl = false;
			ShowTabControl = true;
			PreviousPage = typeof(HeroesCustomizePage);
		}

		/// <summary>
		/// The slot tile the customizing page stored before switching here, or null when the page
		/// was opened without one.
		/// </summary>
		private ItemTile SlotTile
		{
			get { return ParentPage.GetPage<HeroesCustomizePage>().CurrentlySelectedTile as ItemTile; }
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			itemDetailCard = Program.RootScene.GetClonedUIInstance<ItemDetailsCard>();
			itemDetailCard.Visible = false;
			LeftPanel.Add(itemDetailCard);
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
				ParentPage.PageHeader = Localization.Get("page_title_customize");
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
		}

		/// <summary>
		/// Lists every owned item; the one in the handed over slot is selected, else the first.
		/// </summary>
		public override void UpdatePageContent()
		{
			base.UpdatePageContent();
			ItemTile slotTile = SlotTile;
			ItemTile tileToSelect = null;
			FillGrid(false, null, delegate(List<BaseElement> tileList)
			{
				foreach (UserEquipmentData eqData in Program.RootScene.UserInfo.OwnedItems)
				{
					ItemData item = Program.RootScene.EquipmentManager.Get<ItemData>(eqData.EquipmentId);

					if (item != null)
					{
						ItemTile newTile = Program.RootScene.GetClonedUIInstance<ItemTile>();
						newTile.IsOwned = true;
						newTile.ItemOwnerId = eqData.EquipmentOwnerId;
						newTile.SetItem(item);
						newTile.IsAffordable = true;
						tileList.Add(newTile);

						if (slotTile != null && slotTile.ItemOwnerId == newTile.ItemOwnerId)
						{
							tileToSelect = newTile;
						}
					}
				}
			});

			if (tileToSelect != null)
			{
				gridCard.SelectElement(tileToSelect);
			}
		}

		protected override void OnSelectedTileChanged(BaseControl sender)
		{
			base.OnSelectedTileChanged(sender);

			ItemTile itemTile = selectedTile as ItemTile;
			itemDetailCard.Visible = itemTile != null;

			if (itemTile != null)
			{
				itemDetailCard.SetItem(itemTile);
				// An item can only be chosen for a slot, so without one the page only lists.
				SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_select"), SlotTile != null, true, ActionButtonState.None);
			}
		}

		/// <summary>
		/// Hands the character, the slot and the chosen owned item to the crafting page, whose
		/// equip button sends them to the server.
		/// </summary>
		public override void Button3Clicked(BaseControl sender)
		{
			base.Button3Clicked(sender);

			ItemTile itemTile = selectedTile as ItemTile;
			ItemTile slotTile = SlotTile;

			if (itemTile != null && slotTile != null)
			{
				CraftingPage craftingPage = ParentPage.GetPage<CraftingPage>();
				craftingPage.CharacterId = Program.RootScene.CharacterData.CharacterId;
				craftingPage.SlotNumber = slotTile.ItemSlot;
				craftingPage.NewEquipmentId = itemTile.ItemOwnerId;
				ParentPage.SwitchToPage(typeof(CraftingPage));
			}
		}

		/// <summary>
		/// Only marks the page for refresh instead of rebuilding the grid inside the event handler.
		/// </summary>
		private void OnUserInfoUpdated()
		{
			refreshPending = true;
		}
	}
}
