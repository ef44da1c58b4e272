using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The home page: the first page of the menu (index 0) and where the menu returns to; it has
	/// no previous page. Shows the player's stats and gold with the hero model.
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
			ButtonVisibilityFlags = ButtonFlags.Right;
			ShowPlayerModel = true;
			ShowTitanModel = true;
		}
	}
}
