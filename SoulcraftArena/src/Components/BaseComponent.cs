/*
 * Abstract base of skill components: subclasses implement Activate and Tick, share a
 * ComponentProperties object, and can be saved to XML, cloned, preloaded and streamed, where the
 * default hooks do nothing. It also delays render teardown: Deactivate with a delay keeps render
 * state alive until Render has counted the delay down.
 */
using System;
using System.ComponentModel;
using System.IO;
using Delta.Engine;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public abstract class BaseComponent : IXmlSavable, ICloneable<BaseComponent>, IPreloadable<LowLevelPreloadData>, INetworkData
  {
    public const string ComponentKeyword = "Component";

    private float renderDeactivateDelay;

    public abstract void Activate();
    
    public abstract void Tick();

    public virtual ServerSynchronizationMode ServerSynchronizationMode
    {
      get { return ServerSynchronizationMode.HandleByClient; }
    }
    
    [Browsable(false)]
    public ComponentProperties ComponentProperties { get; set; }

    public virtual bool ForceHandleChildComponents { get; set; }

    public virtual void Render()
    {
      // deactivate
      if (renderDeactivateDelay > 0)
      {
        // Example: a delay of 0.5 with a render delta of 0.016 reaches zero on the 32nd call,
        // which then calls DeactivateRender once.
        renderDeactivateDelay -= Time.RenderDelta;
        if (renderDeactivateDelay <= 0)
          DeactivateRender();
      }
      else
      {
        // reset false values
        renderDeactivateDelay = 0;
      }
    }
    
    public virtual void Deactivate()
    {
      // With no pending delay, render state is torn down at once; otherwise Render does it when
      // the delay runs out.
      if (renderDeactivateDelay == 0)
        DeactivateRender();
    }
    
    public void Deactivate(float renderDeactivateDelay)
    {
      this.renderDeactivateDelay = renderDeactivateDelay;
      Deactivate();
    }
    
    public virtual void DeactivateRender()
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
      return info.SaveToXml(parentNode, ComponentKeyword, this);
    }
    
    public virtual void LoadFromXml(XmlNode node, XmlInfo info)
    {
    }
    
    public virtual void GetPreloadData(LowLevelPreloadData data)
    {
    }
    
    public virtual BaseComponent Clone()
    {
      // Creates a fresh instance of the runtime type through its parameterless constructor; no
      // fields are copied, so subclasses with state copy it after calling this.
      return (BaseComponent) System.Activator.CreateInstance(GetType());
    }

    public virtual void WriteActivationDataToStream(BinaryWriter writer)
    {
    }

    public virtual void ReadActivationDataFromStream(BinaryReader reader)
    {
    }

    public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
    }
    
    public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
    }
  }
}
