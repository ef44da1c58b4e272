/*
 * Declares a settings sub-page whose ISettingDetails members give its detail image and
 * localization keys, and that shows the back button, top menu and left and right action buttons
 * without a filter control.
 */
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	[UICache]
	public class ControlSettingsPage : BaseMainPage, ISettingDetails
	{
		public string BigDetailMaterialName
		{
			get { return "LargepicControls"; }
		}

		public string DetailHeaderLocaIdentifier
		{
			get { return "controls_title"; }
		}

		public string DetailDescriptionLocaIdentifier
		{
			get { return "controls_desc"; }
		}

		public ControlSettingsPage() : this(false) { }

		public ControlSettingsPage(bool constructFromContent) : base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;
			ShowFilterControl = false;

			// The back button from this page returns to SettingsPage.
			PreviousPage = typeof(SettingsPage);
		}
	}
}
