using System;
using System.Collections.Generic;

namespace Delta.Utilities.Friends
{
	/// <summary>The player's friend list (as last received from the friend server), the player's own entry and which friends are online.</summary>
	public class FriendManager
	{
		#region Constants
		/// <summary>The online status is asked for at most this often.</summary>
		private const long UpdateIntervalMilliseconds = 30000;
		#endregion

		#region Fields
		private List<Friend> friends = new List<Friend>();
		private HashSet<long> onlineFriendIdSet = new HashSet<long>();
		private long lastUpdateTime = long.MinValue / 2;
		#endregion

		#region Properties
		/// <summary>The player's own entry of the last friend list.</summary>
		public Friend OwnInfo { get; private set; }

		/// <summary>The friend list without the own entry; setting it takes the own entry out as OwnInfo.</summary>
		public List<Friend> Friends
		{
			get
			{
				return friends;
			}
			set
			{
				OwnInfo = value.Find(friend => friend.State == FriendState.Self) ?? OwnInfo;
				friends = value.FindAll(friend => friend.State != FriendState.Self);
			}
		}

		/// <summary>Ids of the friends that are online, set from the lobby's answer.</summary>
		public HashSet<long> OnlineFriendIdSet
		{
			set
			{
				onlineFriendIdSet = value;
				lastUpdateTime = Environment.TickCount64;
				OnlineFriendIdSetChanged = true;
			}
		}

		/// <summary>Set when OnlineFriendIdSet changed, cleared by whoever shows it.</summary>
		public bool OnlineFriendIdSetChanged { get; set; }

		public float RemainingMillisecondsToUpdate
		{
			get
			{
				return Math.Max(0, lastUpdateTime + UpdateIntervalMilliseconds - Environment.TickCount64);
			}
		}

		public bool ShouldUpdateFriendOnlineStatus
		{
			get
			{
				return RemainingMillisecondsToUpdate <= 0;
			}
		}
		#endregion

		#region Constructor
		public FriendManager()
		{
			OwnInfo = new Friend();
		}
		#endregion

		#region Methods
		/// <summary>The friend list entry of the user, null if none.</summary>
		public Friend GetFriend(long userId)
		{
			return friends.Find(friend => friend.UserId == userId);
		}

		public List<long> GetFriendIds()
		{
			return friends.ConvertAll(friend => friend.UserId);
		}

		public bool IsFriendOnline(long userId)
		{
			return onlineFriendIdSet.Contains(userId);
		}

		/// <summary>True if the user is in the friend list, also with a request pending.</summary>
		public bool IsFriendOfPlayer(long userId)
		{
			return GetFriend(userId) != null;
		}

		/// <summary>Allows the next online status update at once.</summary>
		public void ResetUpdateTimeIndex()
		{
			lastUpdateTime = long.MinValue / 2;
		}
		#endregion
	}
}
