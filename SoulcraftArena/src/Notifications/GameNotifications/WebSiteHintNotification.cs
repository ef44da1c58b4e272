using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.Notifications.GameNotifications
{
	/// <summary>A hint to an external website (for example the other platforms' versions).</summary>
	public class WebSiteHintNotification : BaseNotification
	{
		public WebLinkTile.WebLinkType WebsiteType { get; set; }

		public override GameNotificationTypes NotificationType
		{
			get
			{
				return GameNotificationTypes.ExternalWebsiteHint;
			}
		}
	}
}
