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
		private const string MonthlyGoldRewardText = "Your monthly Gold reward is waiting for you!";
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
			ShowNotification(MonthlyGoldRewardText);
		}
		#endregion
	}
}
