// Stand-in for the Delta engine's content helpers.
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;

namespace Delta.ContentSystem.Utilities
{
	public static class DatatypeExtensions
	{
		/// <summary>Box of the given size centred on a position.</summary>
		public static BoundingBox CreateBoundingBox(this Vector center, Vector size) =>
			new BoundingBox(center - size * 0.5f, center + size * 0.5f);
	}
}
