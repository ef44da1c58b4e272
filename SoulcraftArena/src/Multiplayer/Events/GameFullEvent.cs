/*
 * Shows a client a localized game-full message box with an OK button; the event carries no data
 * and does nothing without a root scene.
 */
using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Scenes.Popups.Menu;


namespace SoulcraftArena.Multiplayer.Events
{
	public class GameFullEvent : BaseNetworkEvent
	{
		public override void Execute()
		{
			if(MultiplayerSystem.IsClient && Program.RootScene != null)
			Program.RootScene.ShowMessageBox(
				Localization.Get("messageheader_gamefull"),
				Localization.Get("messagetext_gamefull"),
				MessageBoxPopup.MessageButton.OK);
		}
	}
}
