// Stand-in for the Android notification service: notifications stay on this side and are only written to the log.
using SoulcraftArena.Notifications;

namespace Soulcraft.PushNotifications.Android
{
	/// <summary>
	/// Local notifications of the game (started as a service by Program); posts them through the
	/// platform's log.
	/// </summary>
	public class NotificationServiceAndroid : INotificationService
	{
		#region Constants
		private const string LogTag = "SC";
		#endregion

		#region Static
		private static NotificationServiceAndroid invoker;

		/// <summary>The running service.</summary>
		public static NotificationServiceAndroid Invoker
		{
			get
			{
				if (invoker == null)
				{
					invoker = new NotificationServiceAndroid();
				}
				return invoker;
			}
		}
		#endregion

		#region Methods
		public void ShowNotification(string text)
		{
			global::Android.Util.Log.Info(LogTag, "Notification: " + text);
		}

		public void ShowMonthlyGoldReward()
		{
			// The game holds no text (nor a language key) for this notification, so it is posted without one.
			ShowNotification(string.Empty);
		}
		#endregion
	}
}
