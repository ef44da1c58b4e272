using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	/// <summary>
	/// The shop's item card packs; opened from the shop section of the notifications page like the
	/// bundle shop.
	/// </summary>
	[UICache]
	public class ItemPacksPage : BaseMainPage
	{
		public ItemPacksPage() : this(false)
		{
		}

		public ItemPacksPage(bool constructFromContent)
			: base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.GoldPanel | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.None;
			PreviousPage = typeof(NotificationsPage);
		}
	}
}
