/*
 * Abstract base for filters that take a unit list and return the units that pass; filters share
 * the component's properties and can be saved to XML, cloned and streamed, with default hooks that
 * do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Delta.Engine;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public abstract class BaseFilter : IXmlSavable, ICloneable<BaseFilter>, INetworkData
  {
    public const string FilterKeyword = "Filter";
    
    public ComponentProperties ComponentProperties { get; set; }
    
    public abstract IList<BaseUnit> Filter(IList<BaseUnit> unitList);

    public BaseFilter()
    {
    }
    
    public void SetIdentifier(int identifier)
    {
    }
    
    public int GetIdentifier(bool tellIfIdentifierNeeded)
    {
      return -1;
    }
    
    public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      return info.SaveToXml(parentNode, FilterKeyword, this);
    }
    
    public virtual void LoadFromXml(XmlNode node, XmlInfo info)
    {
    }
    
    public virtual BaseFilter Clone()
    {
      // Builds a new instance of the runtime type through its parameterless constructor and copies
      // no state.
      return (BaseFilter) Activator.CreateInstance(GetType());
    }

    public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
    }

    public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
    }
  }
}
