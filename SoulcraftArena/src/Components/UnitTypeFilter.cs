/*
 * Narrows a unit list to the kinds enabled by three boolean parameters: towers, player-like units
 * and enemy non-tower units. Filter returns a new list in input order. The other overrides save,
 * load, stream and clone the three flags.
 */
using System.Collections.Generic;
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
  /// UnitTypeFilter filters the unit list with certain unit types.
  /// </summary>
  public class UnitTypeFilter : BaseFilter
  {
    #region Private class data

    private const string KeepPlayersProperty = "KeepPlayers";
    private const string KeepTowersProperty = "KeepTowers";
    private const string KeepMinionsProperty = "KeepMinions";

    #endregion
    
    #region Public properties

    /// <summary>
    /// Each flag is read with false as the fallback, so an unset flag keeps nothing of its kind.
    /// </summary>
    public ParameterBoolean KeepPlayers { get; set; }
    public ParameterBoolean KeepTowers { get; set; }
    public ParameterBoolean KeepMinions { get; set; }

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UnitTypeFilter.
    /// </summary>
    public UnitTypeFilter()
    {
      KeepPlayers = new ParameterBoolean();
      KeepTowers = new ParameterBoolean();
      KeepMinions = new ParameterBoolean();
    }

    #endregion

    #region Override

    public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
    {
      // Builds and returns a new list and leaves the input untouched; when every flag is false or
      // unset, the result is empty.
      IList<BaseUnit> list = new List<BaseUnit>();

      foreach (BaseUnit unit in unitList)
      {
        // Towers are taken first when KeepTowers is on. With it off, a tower can still pass the
        // player branch through ScoreRelevant or IsLargeMinion, but never the minion branch.
        if (ParameterBoolean.GetValue(KeepTowers, ComponentProperties, false) && unit.IsTower)
        {
          list.Add(unit);
        }
        else
        {
          if (ParameterBoolean.GetValue(KeepPlayers, ComponentProperties, false))
          {
            // This branch keeps players, score-relevant units and large minions. The continue
            // skips the minion test, so no unit is added twice.
            if (unit is BasePlayer || unit.ScoreRelevant || unit.IsLargeMinion)
            {
              list.Add(unit);
              continue;
            }
          }
          if (ParameterBoolean.GetValue(KeepMinions, ComponentProperties, false))
          {
            // Example: with only KeepMinions on, an enemy unit that is not a tower is kept and an
            // enemy tower is dropped.
            if (unit.IsEnemy && !unit.IsTower)
            {
              list.Add(unit);
            }
          }
        }
      }

      return list;
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(KeepPlayersProperty, KeepPlayers.ToString());
      node.AddAttribute(KeepTowersProperty, KeepTowers.ToString());
      node.AddAttribute(KeepMinionsProperty, KeepMinions.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      KeepPlayers = ParameterBoolean.Parse(node.GetAttribute(KeepPlayersProperty, false));
      KeepTowers = ParameterBoolean.Parse(node.GetAttribute(KeepTowersProperty, false));
      KeepMinions = ParameterBoolean.Parse(node.GetAttribute(KeepMinionsProperty, false));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // Flags are streamed only in Data mode and read back in the same order.
      if (mode == ReadWriteMode.Data)
      {
        KeepPlayers.WriteToStream(writer, mode);
        KeepTowers.WriteToStream(writer, mode);
        KeepMinions.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        KeepPlayers.ReadFromStream(reader, mode);
        KeepTowers.ReadFromStream(reader, mode);
        KeepMinions.ReadFromStream(reader, mode);
      }
    }

    public override BaseFilter Clone()
    {
      // Gives the copy its own clones of the three flags.
      UnitTypeFilter filter = base.Clone() as UnitTypeFilter;
      filter.KeepPlayers = KeepPlayers.Clone() as ParameterBoolean;
      filter.KeepTowers = KeepTowers.Clone() as ParameterBoolean;
      filter.KeepMinions = KeepMinions.Clone() as ParameterBoolean;
      return filter;
    }

    #endregion
  }
}
