// Stand-in for the Delta engine's rendering materials: colours and layers, no renderer.
using Delta.ContentSystem.Graphics;
using Delta.Graphics;
using Delta.Rendering.Enums;
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Basics.Materials
{
	public class BaseMaterial
	{
		public RenderLayer DrawLayer { get; set; }

		public void Draw(Geometry geometry) { }
	}

	/// <summary>A 3D material from its description and shader.</summary>
	public class Material : BaseMaterial
	{
		public Material(MaterialData data) { }

		public Material(MaterialData data, Shader shader) { }

		public bool IsCompressed => false;

		public void Draw(Geometry geometry, ref Matrix transform, Matrix[] boneMatrices,
			PreciseColor ambientColor, PreciseColor diffuseColor, PreciseColor blendColor) { }
	}

	/// <summary>A full-screen 2D material with its source images.</summary>
	public class Material2D : BaseMaterial
	{
		public Material2D(RenderToTexture diffuseMap, string shaderName)
		{
			DiffuseMap = diffuseMap;
		}

		public Material2D(MaterialData data) { }

		public RenderToTexture DiffuseMap { get; set; }
		public RenderToTexture FogOfWarMap { get; set; }
		public Vector BlurKernelOffset { get; set; }

		public void Draw(Rectangle area) { }
	}

	/// <summary>An image by content name with a blend colour; what the project doesn't ship is a blank 1x1 pixel image.</summary>
	public class Material2DColored : BaseMaterial
	{
		// A field, so callers can set one component (BlendColor.A = ...).
		public Color BlendColor = Color.White;

		public Material2DColored(string name) { }

		public Size PixelSize => Size.One;
		public float AnimationSpeed { get; set; }

		public void SetAnimationFrame(int frame) { }
		public void StartAnimation() { }
		public void StopAnimation() { }

		public void Draw(Rectangle area) { }
		public void Draw(Rectangle area, float rotation) { }
	}

	/// <summary>An image drawn in the 3D scene as a quad.</summary>
	public class Material3DColored : Material2DColored
	{
		public BillboardMode billboardMode;

		public Material3DColored(string name) : base(name) { }

		public void Draw(Vector position, Size size, float rotation) { }
		public void Draw(Vector position, Size size, float rotation, Vector normal) { }
	}

	public class MaterialManager
	{
		public static MaterialManager Instance { get; } = new MaterialManager();
		public static bool IsGatherMode { get; set; }

		public bool IsEnabled { get; set; } = true;
	}
}
