/*
 * Plays a named animation on each unit it is applied to, with name, speed and duration held as
 * parameters resolved against the owning component's properties, passing Idle, 1.0 and 3.0 as
 * defaults. The three parameters are kept in step across XML attributes, the binary stream and
 * clones.
 */
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public class AnimationApply : BaseTargetApply
  {
    private const string AnimationNameProperty = "AnimationName";
    
    private const string DurationProperty = "Duration";
    
    private const string SpeedProperty = "Speed";
    
    private const string DefaultAnimationName = "Idle";
    
    private const float DefaultDuration = 3.0f;
    
    private const float DefaultSpeed = 1.0f;
    
    public ParameterString AnimationName { get; set; }
    
    public ParameterValue Duration { get; set; }
    
    public ParameterValue Speed { get; set; }
    
    public AnimationApply()
    {
      AnimationName = new ParameterString();
      Duration = new ParameterValue();
      Speed = new ParameterValue();
    }

    /// <summary>
    /// PlayComponentAnimation takes speed before duration, the reverse of the order used for saving
    /// and streaming.
    /// </summary>
    public override void Apply(BaseUnit unit)
    {
      unit.PlayComponentAnimation(ParameterString.GetValue(AnimationName, Component.ComponentProperties, DefaultAnimationName), ParameterValue.GetValue(Speed, Component.ComponentProperties, DefaultSpeed), ParameterValue.GetValue(Duration, Component.ComponentProperties, DefaultDuration));
    }
    
    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);
      node.AddAttribute(AnimationNameProperty, AnimationName.ToString());
      node.AddAttribute(DurationProperty, Duration.ToString());
      node.AddAttribute(SpeedProperty, Speed.ToString());
      
      return node;
    }
    
    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      // Each attribute is parsed into a new parameter object, replacing the ones built by the
      // constructor.
      AnimationName = ParameterString.Parse(node.GetAttribute(AnimationNameProperty));
      Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
      Speed = ParameterValue.Parse(node.GetAttribute(SpeedProperty));
    }
    
    /// <summary>
    /// Parameters go into the stream only in Full mode, in the order name, duration, speed;
    /// ReadFromStream must read them in the same order, and both sides must use the same mode.
    /// </summary>
    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);
      if (mode == ReadWriteMode.Full)
      {
        AnimationName.WriteToStream(writer, mode);
        Duration.WriteToStream(writer, mode);
        Speed.WriteToStream(writer, mode);
      }
    }
    
    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);
      if (mode == ReadWriteMode.Full)
      {
        AnimationName.ReadFromStream(reader, mode);
        Duration.ReadFromStream(reader, mode);
        Speed.ReadFromStream(reader, mode);
      }
    }
    
    /// <summary>
    /// The parameters are cloned, so the copy can be changed without affecting this instance.
    /// </summary>
    public override BaseTargetApply Clone()
    {
      AnimationApply result = base.Clone() as AnimationApply;
      result.AnimationName = AnimationName.Clone() as ParameterString;
      result.Duration = Duration.Clone() as ParameterValue;
      result.Speed = Speed.Clone() as ParameterValue;
      
      return result;
    }
  }
}
