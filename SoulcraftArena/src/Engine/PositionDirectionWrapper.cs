/*
 * Plain holder that lets a bare position and direction be passed wherever IPositionDirection is
 * expected; the interpolated properties start as the default Vector until a caller sets them.
 */
using SoulcraftArena.Interfaces;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Engine {
	public class PositionDirectionWrapper : IPositionDirection {
        #region IPositionDirection Members

        public Vector Position { get; set; }
        public Vector PositionInterpolated { get; set; }
        public Vector Direction { get; set; }
        public Vector DirectionInterpolated { get; set; }
        #endregion

        #region Constructor
        public PositionDirectionWrapper(Vector position, Vector direction)
        {
            Position = position;
            Direction = direction;
        }
        #endregion
    }
}
