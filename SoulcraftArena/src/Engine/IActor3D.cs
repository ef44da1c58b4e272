/*
 * Declares 3D actor contracts: orientation and scale on top of IPositionDirection, plus position
 * and direction, each with a settable value and a read-only interpolated one.
 */
using Delta.Utilities.Datatypes;
using Vector = Delta.Utilities.Datatypes.Vector;

namespace SoulcraftArena.Engine
{
    public interface IActor3D : IPositionDirection
    {
        Vector Orientation { get; set; }
        Vector Scale { get; set; }
    }

    public interface IDirection
    {
        Vector Direction { get; set; }
        Vector DirectionInterpolated { get; }
    }

    public interface IPosition
    {
        Vector Position { get; set; }
        Vector PositionInterpolated { get; }
    }
}
