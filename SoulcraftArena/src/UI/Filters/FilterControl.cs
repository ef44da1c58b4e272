/*
 * Holds one IFilter and an index into that filter's value names, so the UI can step forward or
 * back through the values and apply the chosen one to a list of controls. Setting ActiveFilter
 * caches the filter's names, and every selection method uses them for its bounds, so ActiveFilter
 * has to be set before any selection or apply call.
 */
using System.Collections.Generic;

using Delta.UserInterface.Controls;

namespace SoulcraftArena.UI.Filters
{
    public class FilterControl
    {
        private IFilter activeFilter;
        public IFilter ActiveFilter
		{
            get { return activeFilter; }
            set { 
                activeFilter = value;
                // The index is not reset here, so after switching to a filter with fewer names
                // ActiveFilterName returns an empty string until a valid index is chosen again.
                filterValueNames = activeFilter.GetFilterNames();
            }
		}

        private string[] filterValueNames;
        public string ActiveFilterName
        {
            get 
            { 
                if(filterValueNames != null && currentlyActiveFilter < filterValueNames.Length){
                    return filterValueNames[currentlyActiveFilter];
                }
                return "";
            }
        }

        private int currentlyActiveFilter = 0;

        public FilterControl()
        {

        }

        public IList<T> ApplyFilter<T>(IList<T> input) where T : BaseControl
        {
            // The filter turns the current index into a typed value, then filters the input with
            // that value.
            IList<T> filteredList = ActiveFilter.Filter(ActiveFilter.GetFilterValue<T>(currentlyActiveFilter) ,input);
            return filteredList;
        }

        public void SelectNextFilter()
        {
            currentlyActiveFilter++;
            // Wraps forward: with 3 names, index 2 becomes 3 and then 0.
            currentlyActiveFilter = currentlyActiveFilter % filterValueNames.Length;
        }

        public void SelectPreviousFilter()
        {
            currentlyActiveFilter--;
            if (currentlyActiveFilter < 0)
            {
                // Wraps backward: from index 0 it goes to the last name's index.
                currentlyActiveFilter = filterValueNames.Length - 1;
            }
        }

        public void SelectFilter(int filterIndex)
        {
            // Out-of-range indices are ignored, and the current selection stays.
            if (filterIndex >= 0 &&  filterIndex < filterValueNames.Length)
            {
                currentlyActiveFilter = filterIndex;
            }
        }

        public int GetActiveFilterIndex()
        {
            return currentlyActiveFilter;
        }
    }
}
