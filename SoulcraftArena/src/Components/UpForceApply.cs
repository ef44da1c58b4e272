/*
 * Applies an upward force to a unit. Strength and falloff come from the inherited parameters,
 * scaled by the force multipliers, while KeepUpTime is passed along unscaled. The remaining
 * overrides save, load, stream and clone KeepUpTime on top of the base data.
 */
using System.IO;

using Delta.Utilities.Xml;

using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Forces;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// Applied forces can lay up.
  /// </summary>
  internal class UpForceApply : BaseForceApply
  {
    #region Private class data

    private const string KeepUpTimeProperty = "KeepUpTime";

    #endregion

    #region Public class data

    /// <summary>
    /// Time value handed to UpForce; an unset value means 0.
    /// </summary>
    public ParameterValue KeepUpTime { get; set; }

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UpForceApply.
    /// </summary>
    public UpForceApply()
    {
      KeepUpTime = new ParameterValue();
    }

    #endregion

    #region Override

    public override void Apply(BaseUnit unit)
    {
      // An unset strength or falloff becomes 0 before its multiplier is applied.
      float strength = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Strength, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceStrength);
      float falloff = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Falloff, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceFalloff);

      // Each call adds a new force to the unit's list, so applying twice stacks two forces.
      unit.ForceSystem.Forces.Add(new UpForce(strength, falloff, FalloffType, ParameterValue.GetValue(KeepUpTime, Component.ComponentProperties, 0)));
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(KeepUpTimeProperty, KeepUpTime.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      KeepUpTime = ParameterValue.Parse(node.GetAttribute(KeepUpTimeProperty, false));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // KeepUpTime follows the base data, and only in Data mode.
      if (mode == ReadWriteMode.Data)
      {
        KeepUpTime.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        KeepUpTime.ReadFromStream(reader, mode);
      }
    }

    public override BaseTargetApply Clone()
    {
      UpForceApply apply = base.Clone() as UpForceApply;
      apply.KeepUpTime = KeepUpTime.Clone() as ParameterValue;
      return apply;
    }

    #endregion
  }
}
