using System;

using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// UnitWeightResult saves a unit with it's weight.
  /// </summary>
  public class UnitWeightResult : IComparable<UnitWeightResult>
  {
    #region Public class data

    public BaseUnit Unit;
    public float Weight;

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of UnitWeightResult.
    /// </summary>
    public UnitWeightResult() { }

    #endregion

    #region IComparable

    /// <summary>
    /// Orders by ascending weight, so a plain Sort puts the lowest weight first. Null other is not
    /// handled.
    /// </summary>
    public int CompareTo(UnitWeightResult other)
    {
      if (Weight > other.Weight)
      {
        return 1;
      }
      if (Weight < other.Weight)
      {
        return -1;
      }
      return 0;
    }

    #endregion
  }
}
