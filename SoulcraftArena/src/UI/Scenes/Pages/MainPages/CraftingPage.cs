/*
 * Shows a crafting screen with a fixed image on the left and a description card on the right, plus
 * an equip button. The caller must set the three public fields before button 3 is pressed, because
 * the click sends them as a request to change the equipped item, guarded by an online check and a
 * wait lock. A user-info change received while the page is open sends the view to
 * HeroesCustomizePage. That handler is attached in Open and detached in Close.
 */
using SoulcraftArena.Multiplayer;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Buttons;
using Delta.UserInterface.Controls;
using SoulcraftArena.Equipment;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.I18n;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	[UICache]
	public class CraftingPage : BaseMainPage
	{
		/// <summary>
		/// These are read only in Button3Clicked and passed unchanged to SendChangeEquippedItem, so
		/// they must hold the target character, slot and equipment before the click.
		/// </summary>
		public int CharacterId;
		public int SlotNumber;
		public int NewEquipmentId;

		public CraftingPage() : this(false) { }

		public CraftingPage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.Skulls | TopMenuFlags.Crystals | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.None;
			ShowFilterControl = false;
			ShowPlayerModel = false;
			ShowTitanModel = false;
			PreviousPage = typeof(ItemsPage);
		}

		public override void Open()
		{
			base.Open();
			if (ParentPage != null && ParentPage.ButtonBar != null)
			{
				ParentPage.PageHeader = Localization.Get("page_title_crafting");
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

		public override void UpdatePageContent()
		{
			base.UpdatePageContent();
			// rightCard is null until InitializeCustomElements has run, and this guard skips it in
			// that case. Otherwise the localized text replaces the text set at creation.
			if (rightCard != null)
			{
				rightCard.DescriptionText = Localization.Get("beta_crafting_description");
			}

			// Show equip button

			SetupButton(ParentPage.ButtonBar[(int)ActionButtonType.NeutralNoBack2], Localization.Get("button_equip"), true, true);
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			leftCard = Program.RootScene.GetClonedUIInstance<ImageCard>();
			leftCard.ImageName = "DummyCrafting";
			leftCard.Visible = true;
			LeftPanel.Add(leftCard);
			LeftPanel.Visible = true;

			rightCard = Program.RootScene.GetClonedUIInstance<DescriptionCard>();
			// This text stays visible only until UpdatePageContent runs, which Open does, and then
			// the localized description replaces it.
			rightCard.DescriptionText = "For the creation of the Reeper Scythe you need to craft 4 items.\\n\\n1 red amulet\\n\\n1 mega mace\\n\\n1 helmet of eternity\\n\\n1 orange mace\\n\\n";
			rightCard.Visible = true;
			RightPanel.Add(rightCard);
			RightPanel.Visible = true;
		}

		public override void Button3Clicked(BaseControl sender)
		{
			base.Button3Clicked(sender);

			// Equip item
			if (Program.RootScene.CheckOnlineState())
			{
				// The wait lock is activated before the request is sent.
				Program.RootScene.ActivateWaitLock();
				Program.RootScene.NetworkClient.SendChangeEquippedItem(CharacterId, SlotNumber, NewEquipmentId, Program.RootScene.TrackingInfo);
			}
		}

		/// <summary>
		/// Any user-info change, not only the result of the equip request, triggers this switch,
		/// but only while the page is open and subscribed.
		/// </summary>
		private void OnUserInfoUpdated()
		{
			// Return to heroes page
			ParentPage.SwitchToPage(typeof(HeroesCustomizePage));
		}

		ImageCard leftCard;
		DescriptionCard rightCard;
	}
}
