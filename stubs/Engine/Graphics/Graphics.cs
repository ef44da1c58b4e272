// Stand-in for the Delta engine's graphics device objects: no GPU, render targets run their passes without output.
using Delta.ContentSystem.Graphics;
using Delta.ContentSystem.Graphics.ShaderFeatures;
using Delta.Engine.Dynamic;
using Delta.Utilities.Datatypes;

namespace Delta.Graphics
{
	/// <summary>Geometry uploaded from its data (the data is kept, nothing is uploaded).</summary>
	public class Geometry
	{
		private Geometry(GeometryData data)
		{
			Data = data;
		}

		public GeometryData Data { get; private set; }

		public static Geometry Create(GeometryData data) => new Geometry(data);

		public void Dispose() { }
	}

	public class Shader
	{
		private Shader() { }

		public static Shader Create(ShaderFeatureFlags flags) => new Shader();
	}

	/// <summary>A render target: its passes run, what they draw goes nowhere.</summary>
	public class RenderToTexture
	{
		private RenderToTexture() { }

		// Delta.Graphics.Color is a namespace, so the colour type is named in full.
		public Delta.Utilities.Datatypes.Color ClearColor { get; set; }

		public static RenderToTexture Create(Size size, bool useDepthBuffer, bool useStencil, bool isFloat) =>
			new RenderToTexture();

		public void Render(RunDelegate renderPass) => renderPass();

		public void DisposeTexture() { }
	}
}
