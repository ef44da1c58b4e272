/*
 * Runs a list of components stored under a key in the caster's short-term memory. Activate fetches
 * the list, then either holds it directly or replaces this instance's private clones of it, and
 * can also activate it. Tick, Deactivate and Render then pass through to the held list, each gated
 * by a flag; Render reuses UseTick. The held list persists between activations in the components
 * field.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Delta.Utilities.Xml;

using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// UseShortTermMemoryComponent reads an entry from the short-term memory of the caster and executes it.
  /// </summary>
  public class UseShortTermMemoryComponent : BaseStructureComponent
  {
    #region Private class data

    private const string KeyProperty = "Key";
    private const string UseCloneProperty = "UseClone";
    private const string UseTickProperty = "UseTick";
    private const string UseActivateProperty = "UseActivate";
    private const string UseDeactivateProperty = "UseDeactivate";

    #endregion

    #region Public class data

    /// <summary>
    /// Key names the memory entry, and the flags choose cloning and which lifecycle calls are
    /// forwarded; each is false when unset.
    /// </summary>
    public ParameterString Key { get; set; }
    public ParameterBoolean UseClone { get; set; }
    public ParameterBoolean UseTick { get; set; }
    public ParameterBoolean UseActivate { get; set; }
    public ParameterBoolean UseDeactivate { get; set; }

    #endregion

    #region Private data members

    /// <summary>
    /// Components currently driven by this instance, either clones it made or the list returned by
    /// the memory lookup. It stays null until the first Activate that finds an entry.
    /// </summary>
    private IList<BaseComponent> components;

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UseShortTermMemoryComponent.
    /// </summary>
    public UseShortTermMemoryComponent()
    {
      Key = new ParameterString();
      UseClone = new ParameterBoolean();
      UseTick = new ParameterBoolean();
      UseActivate = new ParameterBoolean();
      UseDeactivate = new ParameterBoolean();
    }

    #endregion

    #region Override

    public override void Activate()
    {
      BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
      // Without a caster nothing changes, and the previously held components are kept.
      if (caster == null)
      {
        return;
      }

      // An unset key is looked up as an empty string.
      IList<BaseComponent> tmps = caster.SkillSystem.ShortTermMemory.ReflectFirstObject<IList<BaseComponent>>(ParameterString.GetValue(Key, ComponentProperties, ""));
      // If no entry is found, the previously held components stay as they were.
      if (tmps == null)
      {
        return;
      }

      if (ParameterBoolean.GetValue(UseClone, ComponentProperties, false))
      {
        // Clone mode: old clones are deactivated before being dropped, and then each stored
        // component is cloned into the held list.
        if (components == null)
        {
          components = new List<BaseComponent>();
        }

        foreach (BaseComponent comp in components)
        {
          comp.Deactivate();
        }
        components.Clear();

        foreach (BaseComponent comp in tmps)
        {
          components.Add(comp.Clone());
        }
      }
      else
      {
        // Shared mode holds the list returned by the lookup, without cloning its components.
        components = tmps;
      }

      if (ParameterBoolean.GetValue(UseActivate, ComponentProperties, false))
      {
        if (components == null)
        {
          components = new List<BaseComponent>();
        }
        // Activation has its own flag, so a list can be prepared without being started.
        ActivateComponents(components);
      }
    }

    public override void Tick()
    {
      // Nothing is ticked until Activate has filled the list.
      if (components == null || components.Count <= 0)
      {
        return;
      }

      if (ParameterBoolean.GetValue(UseTick, ComponentProperties, false))
      {
        TickComponents(components);
      }
    }

    public override void Deactivate()
    {
      // With no held components, even base.Deactivate is skipped.
      if (components == null || components.Count <= 0)
      {
        return;
      }

      base.Deactivate();

      if (ParameterBoolean.GetValue(UseDeactivate, ComponentProperties, false))
      {
        DeactivateComponents(components);
      }
    }

    public override void Render()
    {
      if (components == null || components.Count <= 0)
      {
        return;
      }

      base.Render();

      // Rendering of the held components is gated by UseTick, not by a flag of its own.
      if (ParameterBoolean.GetValue(UseTick, ComponentProperties, false))
      {
        RenderComponents(components);
      }
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(KeyProperty, Key.ToString());
      node.AddAttribute(UseCloneProperty, UseClone.ToString());
      node.AddAttribute(UseTickProperty, UseTick.ToString());
      node.AddAttribute(UseActivateProperty, UseActivate.ToString());
      node.AddAttribute(UseDeactivateProperty, UseDeactivate.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      // Each parameter is replaced by a freshly parsed object.
      Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
      UseClone = ParameterBoolean.Parse(node.GetAttribute(UseCloneProperty));
      UseTick = ParameterBoolean.Parse(node.GetAttribute(UseTickProperty));
      UseActivate = ParameterBoolean.Parse(node.GetAttribute(UseActivateProperty));
      UseDeactivate = ParameterBoolean.Parse(node.GetAttribute(UseDeactivateProperty));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // Parameters are streamed only in Data mode, in the order ReadFromStream reads them.
      if (mode == ReadWriteMode.Data)
      {
        Key.WriteToStream(writer, mode);
        UseClone.WriteToStream(writer, mode);
        UseTick.WriteToStream(writer, mode);
        UseActivate.WriteToStream(writer, mode);
        UseDeactivate.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        Key.ReadFromStream(reader, mode);
        UseClone.ReadFromStream(reader, mode);
        UseTick.ReadFromStream(reader, mode);
        UseActivate.ReadFromStream(reader, mode);
        UseDeactivate.ReadFromStream(reader, mode);
      }
    }

    public override BaseComponent Clone()
    {
      // Clones the five parameters for the copy; the held components list is not touched here.
      UseShortTermMemoryComponent component = base.Clone() as UseShortTermMemoryComponent;
      component.Key = Key.Clone() as ParameterString;
      component.UseClone = UseClone.Clone() as ParameterBoolean;
      component.UseTick = UseTick.Clone() as ParameterBoolean;
      component.UseActivate = UseActivate.Clone() as ParameterBoolean;
      component.UseDeactivate = UseDeactivate.Clone() as ParameterBoolean;
      return component;
    }

    #endregion
  }
}
