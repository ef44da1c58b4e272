// Stand-in for the Delta engine's scene lighting and draw queue: the light values are kept, nothing is drawn.
using Delta.Utilities.Datatypes;

namespace Delta.Rendering
{
	public static class Light
	{
		public static readonly Color DefaultAmbientColor = new Color(0.3f, 0.3f, 0.3f);
		public static readonly PreciseColor DefaultDirectionalColor = PreciseColor.White;

		public static Vector Direction { get; set; } = new Vector(0, 0, -1);
		public static Color AmbientColor { get; set; } = DefaultAmbientColor;
		public static PreciseColor DirectionalColor { get; set; } = DefaultDirectionalColor;
	}

	/// <summary>Queue of draw calls, flushed by Run (there is nothing to flush).</summary>
	public class DrawManager
	{
		public static DrawManager Instance { get; } = new DrawManager();

		public void Run() { }
	}
}
