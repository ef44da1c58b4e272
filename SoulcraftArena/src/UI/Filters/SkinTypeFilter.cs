/*
 * Filters skin tiles by a SkinType value chosen by index, with names localized under keys that
 * start with "list_filter_skins_".
 */
namespace SoulcraftArena.UI.Filters
{
	using System;
	using Delta.UserInterface.Controls;
	using System.Collections.Generic;
	using Delta.Utilities.Helpers;
	using Delta.UserInterface.I18n;
	using SoulcraftArena.UI.Filters.Types;

	public class SkinTypeFilter : IFilter
	{
		public IConvertible GetFilterValue<T>(int index) {
			return EnumHelper.GetValues<SkinType>()[index];
		}

		public string[] GetFilterNames() {
			var names = EnumHelper.GetNames(typeof(SkinType));
			var out_names = new string[names.Length];
			for (int i = 0; i < names.Length; i++) {
				out_names[i] = Localization.Get("list_filter_skins_" + names[i].ToLower());
			}
			return out_names;
		}

		public IList<T> Filter<T>(IConvertible filterValue, IList<T> controlList) where T : BaseControl {
			var filteredList = new List<T>();
			var type = (SkinType)filterValue;
			
			foreach (var entry in controlList) {
				var child = entry as BaseControl;
				// Only SkinType.All has a case, and it passes every entry through in order. For
				// any other value nothing matches and the result is empty.
				switch(type) {
				case SkinType.All:
					filteredList.Add(child as T);
					break;
				}
			}
			return filteredList;
		}
	}
}
