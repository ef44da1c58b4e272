using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The home page: the first page of the menu (index 0) and where the menu returns to; it has
	/// no previous page. Shows the player's stats and gold with the hero model, and leads to the
	/// heroes, the shop and notifications, and the game (through the rating page until the player
	/// has rated).
	/// </summary>
	[UICache]
	public class MainHomePage : BaseMainPage
	{
		public MainHomePage() : this(false)
		{
		}

		public MainHomePage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.PlayerStats | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground | TopMenuFlags.Settings;
			ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;
			ShowPlayerModel = true;
			ShowTitanModel = true;
		}

		public override void Open()
		{
			base.Open();

			// The sale banner (a hero sale or a double gold day) is shown on the home page only.
			ParentPage.SetSaleVisible(Program.RootScene.UserInfo.IsHeroSale() || Program.RootScene.UserInfo.IsDoubleGoldDay());

			SetupButton(ParentPage.ButtonBar[0], Localization.Get("page_title_heroes"), true, true, ActionButtonState.None);
			SetupButton(ParentPage.ButtonBar[1], Localization.Get("page_title_notifications"), true, true, ActionButtonState.None);
			SetupButton(ParentPage.ButtonBar[2], Localization.Get("page_title_game"), true, true, ActionButtonState.None);
		}

		public override void Close()
		{
			base.Close();
			ParentPage.SetSaleVisible(false);
		}

		public override void Button1Clicked(BaseControl sender)
		{
			base.Button1Clicked(sender);
			ParentPage.SwitchToPage(typeof(HeroesPage));
		}

		public override void Button2Clicked(BaseControl sender)
		{
			base.Button2Clicked(sender);
			ParentPage.SwitchToPage(typeof(NotificationsPage));
		}

		/// <summary>
		/// Play: the rating page asks first while the player has not rated; both of its buttons
		/// go on to the game page.
		/// </summary>
		public override void Button3Clicked(BaseControl sender)
		{
			base.Button3Clicked(sender);
			ParentPage.SwitchToPage(Program.RootScene.UserInfo.HasRated ? typeof(FriendPage) : typeof(RatingPage));
		}
	}
}
