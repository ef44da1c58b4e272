/*
 * Structure component that owns an ordered list of child components and, on clients, a second list
 * holding clones of those children. Children are loaded from XML or a Full stream, and on a client
 * each is then cloned into ComponentListServer, so server-driven runs use separate instances.
 * currentComponentList picks the server list only while IsInServerMode holds. Activation data,
 * preload data and cloning walk the children in list order.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public abstract class BaseListStructureComponent : BaseStructureComponent
  {

    private const string ComponentListKeyword = "ComponentList";
    
    public IList<BaseComponent> ComponentList { get; set; }
    /// <summary>
    /// Created only in client mode; in other modes it stays null, and IsInServerMode can only be
    /// true on a client.
    /// </summary>
    public IList<BaseComponent> ComponentListServer { get; set; }
    
    public bool IsInServerMode
    {
      get
      {
        BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
        // True only when this process is a client, the caster exists and is the locally owned
        // character or titan, and the activation was flagged as coming from the server.
        if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && caster != null && ComponentProperties.GetUnit(ComponentUnitType.Caster).IsOwnMultiplayerCharacterOrTitan && ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer))
          return true;
        return false;
      }
    }
    
    protected IList<BaseComponent> currentComponentList
    {
      get
      {
        if (IsInServerMode)
          return ComponentListServer;
        return ComponentList;
      }
    }
    
    public BaseListStructureComponent()
    {
      ComponentList = new List<BaseComponent>();
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
        ComponentListServer = new List<BaseComponent>();
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      if (ComponentList != null)
        info.ListToXml(node, ComponentListKeyword, ComponentList);
      
      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      // If ListFromXml yields null, the server list keeps its former contents.
      ComponentList = info.ListFromXml<BaseComponent>(node, ComponentListKeyword);
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
      {
        if (ComponentList != null)
        {
          ComponentListServer.Clear();
          foreach (BaseComponent component in ComponentList)
            ComponentListServer.Add(component.Clone());
        }
      }
    }

    public override void WriteActivationDataToStream(BinaryWriter writer)
    {
      base.WriteActivationDataToStream(writer);

      // Children write in list order and ReadActivationDataFromStream reads in the same order, so
      // both sides need the same children in the same order.
      foreach (BaseComponent component in ComponentList)
        component.WriteActivationDataToStream(writer);
    }

    public override void ReadActivationDataFromStream(BinaryReader reader)
    {
      base.ReadActivationDataFromStream(reader);

      foreach (BaseComponent component in ComponentList)
        component.ReadActivationDataFromStream(reader);
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      if (mode == ReadWriteMode.Full)
      {
        ObjectHelper.ListToStream(writer, mode, ComponentList);
      }
    }
    
    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);
      
      if (mode == ReadWriteMode.Full)
      {
        // Only a Full stream replaces the children; the server list is then rebuilt from fresh
        // clones of them.
        ComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
        if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
        {
          if (ComponentList != null)
          {
            ComponentListServer.Clear();
            foreach (BaseComponent component in ComponentList)
              ComponentListServer.Add(component.Clone());
          }
        }
      }
    }
    
    public override void GetPreloadData(SoulcraftArena.Engine.LowLevelPreloadData data)
    {
      base.GetPreloadData(data);

      foreach (BaseComponent component in ComponentList)
      {
        // Each child gets this component's properties before reporting its preload data.
        component.ComponentProperties = ComponentProperties;
        component.GetPreloadData(data);
      }
    }
    
    public override BaseComponent Clone()
    {
      BaseListStructureComponent result = base.Clone() as BaseListStructureComponent;
      foreach (BaseComponent component in ComponentList)
      {
        // Each child is cloned once per list, so in client mode the copy's two lists hold separate
        // instances.
        result.ComponentList.Add(component.Clone());
        if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
          result.ComponentListServer.Add(component.Clone());
      }
      
      return result;
    }
  }
}
