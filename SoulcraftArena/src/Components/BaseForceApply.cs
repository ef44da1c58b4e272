/*
 * Holds the settings of a force applied to units: a falloff shape, plus a strength and a falloff
 * value held as parameters. Apply itself does nothing here; the class persists these settings to
 * XML and binary streams and copies them on clone.
 */
using System;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Forces;

namespace SoulcraftArena.Components
{
  public class BaseForceApply : BaseTargetApply
  {
    private const string StrengthProperty = "Strength";
    
    private const string FalloffProperty = "Falloff";
    
    private const string FalloffTypeProperty = "FalloffType";
    
    private const float DefaultStrength = 0.01f;
    
    private const float DefaultFalloff = 90.0f;
    
    public ParameterValue Strength { get; set; }
    
    public ParameterValue Falloff { get; set; }
    
    public FalloffType FalloffType { get; set; }
    
    public BaseForceApply()
    {
      Strength = new ParameterValue();
      // New instances start with a Circle falloff shape and empty strength and falloff parameters.
      FalloffType = FalloffType.Circle;
      Falloff = new ParameterValue();
    }

    public override void Apply(BaseUnit unit)
    {
    }
    
    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);
      node.AddAttribute(FalloffTypeProperty, FalloffType.ToString());
      node.AddAttribute(StrengthProperty, Strength.ToString());
      node.AddAttribute(FalloffProperty, Falloff.ToString());
      
      return node;
    }
    
    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);
      
      // Enum.Parse throws when the stored text names no FalloffType member, so the attribute must
      // hold a member name such as Circle.
      FalloffType = (FalloffType) Enum.Parse(typeof(FalloffType), node.GetAttribute(FalloffTypeProperty, false));
      Strength = ParameterValue.Parse(node.GetAttribute(StrengthProperty, false));
      Falloff = ParameterValue.Parse(node.GetAttribute(FalloffProperty, false));
    }
    
    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);
      if (mode == ReadWriteMode.Full)
      {
        // The falloff shape is written as its int value, followed by strength and falloff;
        // ReadFromStream reads them back in that order, and only in Full mode.
        writer.Write((int) FalloffType);
        Strength.WriteToStream(writer, mode);
        Falloff.WriteToStream(writer, mode);
      }
    }
    
    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);
      if (mode == ReadWriteMode.Full)
      {
        FalloffType = (FalloffType) reader.ReadInt32();
        Strength.ReadFromStream(reader, mode);
        Falloff.ReadFromStream(reader, mode);
      }
    }
    
    public override BaseTargetApply Clone()
    {
      BaseForceApply result = base.Clone() as BaseForceApply;
      // The enum value is copied directly while the two parameters are cloned, so the copy has its
      // own parameter objects.
      result.FalloffType = FalloffType;
      result.Strength = Strength.Clone() as ParameterValue;
      result.Falloff = Falloff.Clone() as ParameterValue;
      
      return result;
    }
  }
}
