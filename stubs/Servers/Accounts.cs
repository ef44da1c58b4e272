// Stand-in for the game's account database: the accounts that all parts of the stand-in program share, kept in
// memory while it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Delta.Utilities.Authentication;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Rewards;

namespace Servers
{
	/// <summary>One player's account.</summary>
	public class Account
	{
		public long UserId;
		public string Email;
		/// <summary>SHA-512 of e-mail, password and realm, as the client sends it.</summary>
		public byte[] PasswordHash;
		public byte[] Token;
		public DateTime TokenExpiry;

		// Friend part: the nickname (empty until the first sign-in sets it), the profile picture and the ids of the
		// accounts this one added (added both ways: friends; one way: a request).
		public string DisplayName = "";
		public PictureType PictureType;
		public string PictureData = "";
		public readonly HashSet<long> FriendIds = new HashSet<long>();

		// The lobby's part (LobbyPart.cs), in the game's own type: gold, level, rating, the owned characters with
		// their hero, titan, skin and items, the owned items, skins and titans, and the unclaimed rewards.
		public UserInfo UserInfo;
		/// <summary>The last id given to one of the account's characters, owned equipment or rewards.</summary>
		public int LastOwnedId;
	}

	/// <summary>All accounts; every method locks them, so the parts may call from their connection threads.</summary>
	public static class Accounts
	{
		/// <summary>How long a token is valid after signing in.</summary>
		public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

		private static readonly List<Account> all = new List<Account>();

		/// <summary>A new account, or null if the e-mail is taken.</summary>
		public static Account Register(string email, byte[] passwordHash)
		{
			lock (all)
			{
				if (all.Any(account => account.Email == email))
				{
					return null;
				}
				var added = new Account { UserId = all.Count + 1, Email = email, PasswordHash = passwordHash };
				// A new account as the game's reward rules give it: its gold and the reward of its first level.
				added.UserInfo = new UserInfo { UserId = added.UserId, Gold = RewardGenerator.NewAccountGold, AccountLevel = 1 };
				added.UserInfo.UnclaimedRewards.Add(new BaseReward { RewardId = ++added.LastOwnedId, RewardLevel = 1,
					RewardType = RewardGenerator.GetRewardTypeFor(1), RewardValue = RewardGenerator.GoldRewardStartValue });
				all.Add(added);
				return added;
			}
		}

		/// <summary>The first account that matches, or null.</summary>
		public static Account Find(Func<Account, bool> match)
		{
			lock (all)
			{
				return all.FirstOrDefault(match);
			}
		}

		/// <summary>Signs in by the stored hash and gives the account a new token.</summary>
		public static StatusCode SignIn(string email, byte[] passwordHash, out Account account)
		{
			lock (all)
			{
				account = all.FirstOrDefault(a => a.Email == email && a.PasswordHash.SequenceEqual(passwordHash));
				if (account == null)
				{
					return StatusCode.UsernamePasswordWrong;
				}
				account.Token = RandomHelper.GetRandomBytes(32);
				account.TokenExpiry = DateTime.UtcNow + TokenLifetime;
				return StatusCode.Ok;
			}
		}

		/// <summary>Checks a token this program issued.</summary>
		public static StatusCode CheckToken(long userId, byte[] token, out Account account)
		{
			lock (all)
			{
				account = all.FirstOrDefault(a => a.UserId == userId && a.Token != null && a.Token.SequenceEqual(token));
				if (account == null)
				{
					return StatusCode.UsernamePasswordWrong;
				}
				return account.TokenExpiry < DateTime.UtcNow ? StatusCode.TokenExpired : StatusCode.Ok;
			}
		}
	}
}
