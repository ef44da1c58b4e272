/*
 * Decides which settings-menu tiles appear under each SettingsType tab, chosen by index and named
 * through keys that start with "list_filter_". Filter walks the controls in order and keeps each
 * entry that the chosen tab's rules accept. Entries of any other type are dropped, and a tab value
 * with no case returns an empty list.
 */
namespace SoulcraftArena.UI.Filters
{
	using System;
	using Delta.UserInterface.Controls;
	using System.Collections.Generic;
	using Delta.Utilities.Helpers;
	using Delta.UserInterface.I18n;
	using SoulcraftArena.UI.Filters.Types;
	using Delta.Engine;
	using SoulcraftArena.UI.Scenes.Pages.MainPages;

	public class SettingsFilter : IFilter
	{
		public IConvertible GetFilterValue<T>(int index) {
			return EnumHelper.GetValues<SettingsType>()[index];
		}

		public string[] GetFilterNames() {
			var names = EnumHelper.GetNames(typeof(SettingsType));
			var out_names = new string[names.Length];
			for (int i = 0; i < names.Length; i++) {
				out_names[i] = Localization.Get("list_filter_" + names[i].ToLower()) ;
			}
			return out_names;
		}

		public IList<T> Filter<T>(IConvertible filterValue, IList<T> controlList) where T : BaseControl {
			var filteredList = new List<T>();
			var settingsType = (SettingsType)filterValue;

			foreach (var entry in controlList) {
				var child = entry as BaseControl;
				switch (settingsType) {
					// The All tab keeps every SettingTile, whatever its page type.
					case SettingsType.All:
						var settingsTile = child as SoulcraftArena.UI.Tiles.SettingTile;
						if (settingsTile != null) {
							filteredList.Add(settingsTile as T);
						}
						else {
						    var lbTile = child as SoulcraftArena.UI.Tiles.LeaderboardTile;
						    var achTile = child as SoulcraftArena.UI.Tiles.AchievementTile;
                            var communityTile = child as SoulcraftArena.UI.Tiles.CommunityTile;
                            var topTile = child as SoulcraftArena.UI.Tiles.TopPlayersTile;
                            var discTile = child as SoulcraftArena.UI.Tiles.DiscordTile;
						    var exitTile = child as SoulcraftArena.UI.Tiles.ExitTile;

                            // The else-if chain adds at most one of these tile kinds per entry,
                            // taking the first match in the order community, Discord, exit,
                            // leaderboard, achievement. The TopPlayersTile check stands apart from
                            // that chain.
                            if (communityTile != null) {
						        filteredList.Add(communityTile as T);
						    }
                            else if (discTile != null)
                            {
                                filteredList.Add(discTile as T);
                            }
                            else if (exitTile != null) {
						        filteredList.Add(exitTile as T);
						    }
						    else if (lbTile != null) {
						        filteredList.Add(lbTile as T);
						    } 
						    else if (achTile != null) {
						        filteredList.Add(achTile as T);
						    }

						    if (topTile != null) {
						        filteredList.Add(topTile as T);
						    }
						}
						break;
				    case SettingsType.Settings:
				        SoulcraftArena.UI.Tiles.SettingTile sTile = child as SoulcraftArena.UI.Tiles.SettingTile;
				        if (sTile != null)
				        {
				            // Only these four page types count as settings here; the exit tile is
				            // also listed on this tab.
				            if (sTile.SettingPageType == typeof(AccountPage) ||
				                sTile.SettingPageType == typeof(AudioSettingsPage) ||
                                sTile.SettingPageType == typeof(ServerSelectionPage) ||
				                sTile.SettingPageType == typeof(IngameInterfacePage))
				            {
				                filteredList.Add(sTile as T);
				            }
				        }
				        else
				        {
				            var exitTile = child as SoulcraftArena.UI.Tiles.ExitTile;
				            if (exitTile != null)
				            {
				                filteredList.Add(exitTile as T);
				            }
				        }
				        break;
				    case SettingsType.Gameplay:
				        SoulcraftArena.UI.Tiles.SettingTile seTile = child as SoulcraftArena.UI.Tiles.SettingTile;
				        if (seTile != null)
				        {
				            // && binds tighter than ||, so the progress page always passes, while
				            // the video page needs Settings.SupportsWebView. Leaderboard and
				            // achievement tiles are added below.
				            if (seTile.SettingPageType == typeof(ProgressPage) ||
				                seTile.SettingPageType == typeof(VideoPage) && Settings.SupportsWebView)
				            {
				                filteredList.Add(seTile as T);
				            }
				        }
				        else
				        {
				            var lbTile = child as SoulcraftArena.UI.Tiles.LeaderboardTile;
				            var achTile = child as SoulcraftArena.UI.Tiles.AchievementTile;

				            if (lbTile != null)
				            {
				                filteredList.Add(lbTile as T);
				            }
				            else if (achTile != null)
				            {
				                filteredList.Add(achTile as T);
				            }
				        }
				        break;
				    case SettingsType.Other:
				        SoulcraftArena.UI.Tiles.SettingTile stTile = child as SoulcraftArena.UI.Tiles.SettingTile;
				        if (stTile != null)
				        {
				            // Among SettingTiles, only the credits page qualifies. Discord,
				            // community and top-players tiles are each checked separately and
				            // added when the entry matches.
				            if (stTile.SettingPageType == typeof(CreditsPage))
				            {
				                filteredList.Add(stTile as T);
				            }
				        }
				        else
				        {
						    var discTile = child as SoulcraftArena.UI.Tiles.DiscordTile;
						    if (discTile != null) {
						        filteredList.Add(discTile as T);
						    }
						    var communityTile = child as SoulcraftArena.UI.Tiles.CommunityTile;
						    if (communityTile != null) {
						        filteredList.Add(communityTile as T);
						    }
                            var topTile = child as SoulcraftArena.UI.Tiles.TopPlayersTile;
                            if (topTile != null)
                            {
                                filteredList.Add(topTile as T);
                            }
				        }
				        break;
				}
			}
			return filteredList;
		}
	}
}
