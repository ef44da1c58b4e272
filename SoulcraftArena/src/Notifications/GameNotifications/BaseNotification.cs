namespace SoulcraftArena.Notifications.GameNotifications
{
	/// <summary>
	/// An entry of the menu's notification list; its type tells the notifications page which tile
	/// shows it.
	/// </summary>
	public abstract class BaseNotification
	{
		public abstract GameNotificationTypes NotificationType { get; }
	}
}
