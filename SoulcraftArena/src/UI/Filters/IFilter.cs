/*
 * Filter contract: lists filter names, turns an index into a filter value, and narrows a
 * BaseControl list by that value.
 */
using System;
using System.Collections.Generic;
using Delta.UserInterface.Controls;

namespace SoulcraftArena.UI.Filters
{
    public interface IFilter
    {
        /// <summary>
        /// T appears in no parameter, so callers must state the type argument explicitly.
        /// </summary>
        IConvertible GetFilterValue<T>(Int32 index);

        string[] GetFilterNames();
        
        IList<T> Filter<T>(IConvertible filterValue, IList<T> controlList) where T: BaseControl;
    }
}
