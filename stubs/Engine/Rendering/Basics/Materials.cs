// Stand-in for the Delta engine's rendering materials: names, colours, layers and animation state, no renderer.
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
		public Material(MaterialData data) : this(data, null) { }

		public Material(MaterialData data, Shader shader)
		{
			Data = data ?? new MaterialData();
			Shader = shader;
		}

		public MaterialData Data { get; private set; }
		public Shader Shader { get; private set; }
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
			Data = new MaterialData { ShaderName = shaderName };
		}

		public Material2D(MaterialData data)
		{
			Data = data ?? new MaterialData();
		}

		public MaterialData Data { get; private set; }
		public RenderToTexture DiffuseMap { get; set; }
		public RenderToTexture FogOfWarMap { get; set; }
		public Vector BlurKernelOffset { get; set; }

		public void Draw(Rectangle area) { }
	}

	/// <summary>
	/// An image by content name with a blend colour and frame animation. What the project doesn't
	/// ship is a blank 1x1 pixel image.
	/// </summary>
	public class Material2DColored : BaseMaterial
	{
		// A field, so callers can set one component (BlendColor.A = ...).
		public Color BlendColor = Color.White;

		public Material2DColored(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public Size PixelSize => Size.One;
		public int CurrentFrame { get; private set; }
		public float AnimationSpeed { get; set; }
		public bool IsAnimating { get; private set; } = true;

		public void SetAnimationFrame(int frame) => CurrentFrame = frame;
		public void StartAnimation() => IsAnimating = true;
		public void StopAnimation() => IsAnimating = false;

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
