/*
 * A notification-list entry that names one tutorial video; its type is always TutorialAdvice.
 */
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.Notifications.GameNotifications
{
	/// <summary>Advice to watch a tutorial video.</summary>
	public class TutorialNotification : BaseNotification
	{
		public VideoTile.TutorialVideoType TutorialId { get; set; }

		public override GameNotificationTypes NotificationType
		{
			get
			{
				return GameNotificationTypes.TutorialAdvice;
			}
		}
	}
}
