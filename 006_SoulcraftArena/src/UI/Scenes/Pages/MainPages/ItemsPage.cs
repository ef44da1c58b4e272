using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The player's items; opened from the hero customizing, progress and notifications pages.
	/// </summary>
	[UICache]
	public class ItemsPage : BaseMainPage
	{
		public ItemsPage() : this(false)
		{
		}

		public ItemsPage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.None;
			PreviousPage = typeof(HeroesCustomizePage);
		}
	}
}
