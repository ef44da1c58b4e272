/*
 * A notification-list entry carrying one account reward not yet claimed; its type is always
 * UnclaimedAccountReward.
 */
using SoulcraftArena.Rewards;

namespace SoulcraftArena.Notifications.GameNotifications
{
	/// <summary>An account reward waiting to be claimed.</summary>
	public class UnclaimedRewardNotification : BaseNotification
	{
		public BaseReward UnclaimedReward { get; set; }

		public override GameNotificationTypes NotificationType
		{
			get
			{
				return GameNotificationTypes.UnclaimedAccountReward;
			}
		}
	}
}
