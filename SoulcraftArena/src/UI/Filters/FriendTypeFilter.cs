/*
 * Filters friend-list tiles by a FriendType value chosen by index. It also supplies the localized
 * name for each FriendType value, under keys that start with "list_filter_friends_".
 */
namespace SoulcraftArena.UI.Filters
{
	using System;
	using Delta.UserInterface.Controls;
	using System.Collections.Generic;
	using Delta.Utilities.Helpers;
	using Delta.UserInterface.I18n;
	using SoulcraftArena.UI.Filters.Types;

	public class FriendTypeFilter : IFilter
	{
		public IConvertible GetFilterValue<T>(int index) {
			return EnumHelper.GetValues<FriendType>()[index];
		}

		public string[] GetFilterNames() {
			var names = EnumHelper.GetNames(typeof(FriendType));
			var out_names = new string[names.Length];
			for (int i = 0; i < names.Length; i++) {
				out_names[i] = Localization.Get("list_filter_friends_" + names[i].ToLower());
			}
			return out_names;
		}

		public IList<T> Filter<T>(IConvertible filterValue, IList<T> controlList) where T : BaseControl {
			var filteredList = new List<T>();
			var friendType = (FriendType)filterValue;

			foreach (var entry in controlList) {
			    var tile = entry as SoulcraftArena.UI.Tiles.FriendTile;

			    // && binds tighter than ||. Entries that are not FriendTiles pass only for
			    // RecentlyPlayed. FriendTiles pass for All, or for Online or Offline when IsOnline
			    // matches, so RecentlyPlayed keeps no FriendTile.
			    if (tile == null &&
			        friendType == FriendType.RecentlyPlayed ||
			        tile != null && 
			        (friendType == FriendType.All || 
			        (tile.IsOnline && friendType == FriendType.Online) ||
				    (!tile.IsOnline && friendType == FriendType.Offline))) {
			        filteredList.Add(entry as T);
			    }
			}
			return filteredList;
		}
	}
}
