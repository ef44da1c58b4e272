/*
 * Contract for shop items. They are XML-savable and comparable, so a list of them can be sorted
 * through CompareTo, and each exposes names, a material and a SecureLong gold price.
 */
using System;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine.AntiHack;

namespace SoulcraftArena.Interfaces
{
    public interface IShopItem : IXmlSavable, IComparable
    {
        string WidgetFullTypeName { get; }
        string Name { get; }
        string Description { get; }
        string MaterialName { get; }

        SecureLong GoldPrice { get; }
    }
}
