namespace SoulcraftArena.Engine.Modifier
{
	/// <summary>Replaces a value with a fixed one (a wanted angle set by the controls).</summary>
	public class OverwriteFloatModifier : DataModifier<float>
	{
		private readonly float value;

		public OverwriteFloatModifier(float setValue)
		{
			value = setValue;
		}

		public float Modify(float data)
		{
			return value;
		}
	}
}
