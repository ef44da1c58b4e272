/*
 * Scores a unit by its kind, returning one of four configurable weights: bot, tower, enemy or
 * player. The other overrides save, load, stream and clone the four values under XML names that
 * end in Weight.
 */
using System.IO;

using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// UnitWeight weights lane units.
  /// </summary>
  public class UnitWeight : BaseWeight
  {
    #region Public class data

    /// <summary>
    /// One weight per unit kind; an unset value weighs 0.
    /// </summary>
    public ParameterValue Player { get; set; }
    public ParameterValue Creep { get; set; }
    public ParameterValue Tower { get; set; }
    public ParameterValue Bot { get; set; }

    #endregion

    #region Private class data

    /// <summary>
    /// These XML attribute names differ from the property names by the Weight suffix.
    /// </summary>
    private const string PlayerProperty = "PlayerWeight";
    private const string CreepProperty = "CreepWeight";
    private const string TowerProperty = "TowerWeight";
    private const string BotProperty = "BotWeight";

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UnitWeight.
    /// </summary>
    public UnitWeight()
    {
      Player = new ParameterValue();
      Creep = new ParameterValue();
      Tower = new ParameterValue();
      Bot = new ParameterValue();
    }

    #endregion

    #region Override

    public override float Weight(BaseUnit unit)
    {
      // Checks run in a fixed order and the first match wins: LaneBot, then tower, then enemy. For
      // example, a LaneBot that is also a tower or an enemy gets the Bot weight.
      if (unit is LaneBot)
      {
        return ParameterValue.GetValue(Bot, ComponentProperties, 0);
      }
      if (unit.IsTower)
      {
        return ParameterValue.GetValue(Tower, ComponentProperties, 0);
      }
      else if (unit.IsEnemy)
      {
        return ParameterValue.GetValue(Creep, ComponentProperties, 0);
      }
      // Every remaining unit, whatever its type, gets the Player weight.
      return ParameterValue.GetValue(Player, ComponentProperties, 0);
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(PlayerProperty, Player.ToString());
      node.AddAttribute(CreepProperty, Creep.ToString());
      node.AddAttribute(TowerProperty, Tower.ToString());
      node.AddAttribute(BotProperty, Bot.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      Player = ParameterValue.Parse(node.GetAttribute(PlayerProperty, false));
      Creep = ParameterValue.Parse(node.GetAttribute(CreepProperty, false));
      Tower = ParameterValue.Parse(node.GetAttribute(TowerProperty, false));
      Bot = ParameterValue.Parse(node.GetAttribute(BotProperty, false));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // Values are streamed only in Data mode, in the order ReadFromStream expects.
      if (mode == ReadWriteMode.Data)
      {
        Player.WriteToStream(writer, mode);
        Creep.WriteToStream(writer, mode);
        Tower.WriteToStream(writer, mode);
        Bot.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        Player.ReadFromStream(reader, mode);
        Creep.ReadFromStream(reader, mode);
        Tower.ReadFromStream(reader, mode);
        Bot.ReadFromStream(reader, mode);
      }
    }

    public override BaseWeight Clone()
    {
      // The copy receives its own clones of all four weights.
      UnitWeight weight = base.Clone() as UnitWeight;
      weight.Player = Player.Clone() as ParameterValue;
      weight.Creep = Creep.Clone() as ParameterValue;
      weight.Tower = Tower.Clone() as ParameterValue;
      weight.Bot = Bot.Clone() as ParameterValue;
      return weight;
    }    

    #endregion
  }
}
