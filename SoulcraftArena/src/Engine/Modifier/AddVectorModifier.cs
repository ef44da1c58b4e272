using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Engine.Modifier
{
	/// <summary>Adds an offset to a vector (a position moved by forces or walking).</summary>
	public class AddVectorModifier : DataModifier<Vector>
	{
		private readonly Vector offset;

		public AddVectorModifier(Vector setOffset)
		{
			offset = setOffset;
		}

		public Vector Modify(Vector data)
		{
			return data + offset;
		}
	}
}
