/*
 * Filters hero tiles by a HeroTypes value chosen by index, with names localized under keys that
 * start with "list_filter_".
 */
namespace SoulcraftArena.UI.Filters
{
	using System;
	using Delta.UserInterface.Controls;
	using System.Collections.Generic;
	using Delta.Utilities.Helpers;
	using SoulcraftArena.UI.Filters.Types;
	using Delta.UserInterface.I18n;
	using SoulcraftArena.UI.Scenes;
	using System.Linq;

	public class HeroTypeFilter : IFilter
	{
		public IConvertible GetFilterValue<T>(int index) {
			return EnumHelper.GetValues<HeroTypes>()[index];
		}

		public string[] GetFilterNames() {
			var names = EnumHelper.GetNames(typeof(HeroTypes));
			var out_names = new string[names.Length];
			for (int i = 0; i < names.Length; i++) {
				out_names[i] = Localization.Get("list_filter_" + names[i].ToLower());
			}
			return out_names;
		}
		
		public IList<T> Filter<T>(IConvertible filterValue, IList<T> controlList) where T : BaseControl {
			Program.RootScene.EquipmentManager.GetAll<Equipment.HeroData>();
			var filteredList = new List<T>();
			var type = (HeroTypes)filterValue;

			// Entries that are not HeroTiles are dropped. Each HeroTile is marked with whether the
			// filter is All, whether or not it passes. A tile passes for All, when its hero's
			// class types contain the value, or for Owned when the tile is not locked. The output
			// keeps the input order.
			foreach (var entry in controlList) {
				var tile = entry as SoulcraftArena.UI.Tiles.HeroTile;
				if (tile != null) {
				    tile.IsFilterTypeAll = type == HeroTypes.All;
				    if (type == HeroTypes.All ||
				        tile.HeroData.HeroClassTypes.Contains(type) ||
				        (type == HeroTypes.Owned && !tile.IsLocked)) {
				        filteredList.Add(entry as T);
				    }
				}
			}

			return filteredList;
		}
	}
}
