using Delta.Utilities.Datatypes;
using Vector = Delta.Utilities.Datatypes.Vector;
using Delta.Utilities.Datatypes.Collisions;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// Delegate for pickable results
    /// </summary>
    public delegate bool PickableDelegate(IPickable pickable);

    /// <summary>
    /// An object that can be picked by a pointer, using PickingBox as its bounds.
    /// </summary>
    public interface IPickable : IPosition
    {
        BoundingBox PickingBox { get; }
        /// <summary>
        /// Calls a delegate for each object that's under the mouse
        /// (Going through the object's each polygon)
        /// </summary>
        /// <param name="pickableDelegate">PickableDelegate to call for each objecty under the mouse</param>
        /// <returns>True if an object was found under the mouse, otherwise False will be returned</returns>
        bool ForEachPickable(PickableDelegate pickableDelegate);
    }
}
