/*
 * Describes the video settings entry through ISettingDetails and sets the page's top menu, buttons
 * and back target; it defines no grid or content of its own.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;

using SoulcraftArena.UI.Cards;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class VideoSettingsPage : BaseMainPage, ISettingDetails
    {
		#region ISettingDetails Implementation
		public string BigDetailMaterialName
		{
		    get { return "LargepicVideo"; }
		}

		public string DetailHeaderLocaIdentifier
		{
		    get { return "video_title"; }
		}

		public string DetailDescriptionLocaIdentifier
		{
		    get { return "video_desc"; }
		}
        #endregion


        #region Constructor and Destructor
		public VideoSettingsPage() : this(false)
		{

		}

		public VideoSettingsPage(bool constructFromContent) : base(constructFromContent)
		{
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenuBackground | TopMenuFlags.TopMenu;
            // Left and right action buttons are enabled, the filter is hidden, and back returns to
            // SettingsPage.
            ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;

			ShowFilterControl = false;

		    PreviousPage = typeof(SettingsPage);
		}
		#endregion
    }
}
