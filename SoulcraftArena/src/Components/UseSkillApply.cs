/*
 * Makes a target unit use a named skill and coordinates this with the multiplayer system. Apply
 * queues a network event in server mode and runs the skill locally whenever the process is not a
 * client. The other overrides save, load, stream and clone the skill name.
 */
using System.IO;

using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// Applies the usage of a skill to a target.
  /// </summary>
  public class UseSkillApply : BaseTargetApply
  {
    #region Private class data

    private const string SkillNameProperty = "SkillName";

    #endregion

    #region Public class data

    public ParameterString SkillName { get; set; }

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UseSkillApply.
    /// </summary>
    public UseSkillApply()
    {
      SkillName = new ParameterString();
    }

    #endregion

    #region Override

    public override void Apply(BaseUnit unit)
    {
      // An unset skill name becomes an empty string.
      string skillName = ParameterString.GetValue(SkillName, Component.ComponentProperties, "");

      // The two checks are independent. The event is queued only in Server mode, while the skill
      // runs locally whenever IsClient is false, so a client does nothing here.
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
      {
        MultiplayerSystem.Instance.EventManager.AddSendEvent(new UseSkillEvent(unit, skillName));
      }
      if (!MultiplayerSystem.IsClient)
      {
        unit.SkillSystem.UseSkill(skillName);
      }
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(SkillNameProperty, SkillName.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      SkillName = ParameterString.Parse(node.GetAttribute(SkillNameProperty, false));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // The name follows the base data, and only in Data mode, matching ReadFromStream.
      if (mode == ReadWriteMode.Data)
      {
        SkillName.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        SkillName.ReadFromStream(reader, mode);
      }
    }

    public override BaseTargetApply Clone()
    {
      // Gives the copy its own clone of the skill name.
      UseSkillApply apply = base.Clone() as UseSkillApply;
      apply.SkillName = SkillName.Clone() as ParameterString;
      return apply;
    }

    #endregion
  }
}
