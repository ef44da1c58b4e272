/*
 * Builds, animates and draws a flat grid mesh that can follow the camera, ripple with a sine wave
 * and scroll its texture. Setters that change size, tessellation, lighting or textures call
 * ReInitialize, which picks a material and vertex format and rebuilds the index data, the starting
 * vertices and the geometry object. Tick repositions the plane from the camera each frame, and
 * moving it through the Position setter also shifts the texture offset. Render then advances the
 * animation offsets, rewrites heights, normals and UVs through UpdateVertices, uploads the vertex
 * bytes and draws with a rotation, scale and translation matrix. SaveToXml and LoadFromXml store
 * the settings as attributes on one XML node.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Delta.ContentSystem.Graphics;
using Delta.ContentSystem.Graphics.Vertices;
using Delta.Engine;
using Delta.Graphics;

using Delta.Rendering;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Enums;

using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftPhysics.Geometry.Primitives;

using SoulcraftArena.Engine;

using Point = Delta.Utilities.Datatypes.Point;
using Plane = SoulcraftPhysics.Geometry.Primitives.Plane;

namespace SoulcraftArena.Level
{
	/// <summary>
	/// ExpandableObjectConverter makes a property grid show this object's properties as expandable
	/// sub-items when it is itself a property value.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BackgroundPlane : IXmlSavable
	{
		/// <summary>
		/// The keyword names the XML node created in SaveToXml; the private constants below are the
		/// attribute names shared by SaveToXml and LoadFromXml, so renaming one changes the file
		/// format.
		/// </summary>
		public const string BackgroundPlaneKeyword = "BackgroundPlane";
		private const string EnabledProperty = "Enabled";
		private const string FaceCameraProperty = "FaceCamera";
		private const string WidthProperty = "Width";
		private const string HeightProperty = "Height";
		private const string UnLitProperty = "UnLit";
		private const string TessellationIterationsProperty = "TessellationIterations";
		private const string MaterialNameProperty = "MaterialName";
		private const string WaveHeightProperty = "WaveHeight";
		private const string WaveSpeedProperty = "WaveSpeed";
		private const string WaveLengthProperty = "WaveLength";
		private const string TextureAnimationProperty = "TextureAnimation";
		private const string TextureRepeatProperty = "TextureRepeat";
		private const string PositionProperty = "Position";
		private const string ZRotationProperty = "ZRotation";
		private const string MoveFactorProperty = "MoveFactor";
		private const string MoveWithCameraProperty = "MoveWithCamera";
		private const string CameraDistanceProperty = "CameraDistance";
		private const string ShadowIntensityProperty = "ShadowIntensity";
		private const string WaveAnimationProperty = "WaveAnimation";
		private const string WaterNormalMapNameProperty = "WaterNormalMap";
		private const string ReflectionMapNameProperty = "ReflectionMap";
		private const string WaterColorProperty = "WaterColor";

		/// <summary>
		/// Backing fields for the properties whose setters call ReInitialize; LoadFromXml and the
		/// parameterised constructor write some of them directly to avoid one rebuild per value.
		/// </summary>
		private float                width;
		private float                height;
		private bool                 unLit;
		private bool                 advancedWaterShader;
		private int                  tessellationIterations;
		private string               materialName;
		private string               waterNormalMap;
		private string               reflectionCubeMap;
		private Color                waterColor;
		private Vector               position;

		/// <summary>
		/// Cached material; null means the next ReInitialize creates a new one, which is how
		/// setters that affect shader or textures force a new shader choice.
		/// </summary>
		private Material             material;
		/// <summary>
		/// UV offset added to every vertex's texture coordinate; the Position setter moves it with
		/// the plane and Render animates it and strips its whole part.
		/// </summary>
		private Point                textureOffset;
		/// <summary>
		/// Offset added to the wave sample coordinates; Render grows it by WaveAnimation each frame
		/// and never wraps it.
		/// </summary>
		private Point                waveOffset;
		/// <summary>
		/// Local copy of the whole vertex buffer, read and written through float, short, signed
		/// byte and byte views by the vertex loops and Render.
		/// </summary>
		private ArrayWrapper         vertexData;
		private int                  vertexCount;
		private int                  indexCount;
		/// <summary>
		/// Vertices per row and per column, 2^TessellationIterations + 1, so the grid has
		/// (vertexStride - 1)^2 quads.
		/// </summary>
		private int                  vertexStride;
		private int                  quadCount;
		/// <summary>
		/// Copied from the material when it is created; selects the short-encoded vertex path
		/// instead of the float path everywhere below.
		/// </summary>
		private bool                 compressedVertexData;
		private GeometryData         geometryData;
		private Geometry             geometry;
		private Matrix               renderMatrix;

		/// <summary>
		/// Unlit formats hold position and UV, lit formats add a normal; the compressed variants
		/// set the compression flag on each element.
		/// </summary>
		private VertexFormat Position3DTextured           = new VertexFormat(new VertexElement[] { new VertexElement(VertexElementType.Position3D, false), new VertexElement(VertexElementType.TextureUV, false) });
		private VertexFormat Position3DTexturedCompressed = new VertexFormat(new VertexElement[] { new VertexElement(VertexElementType.Position3D, true), new VertexElement(VertexElementType.TextureUV, true) });
		private VertexFormat PositionNormalTextured           = new VertexFormat(new VertexElement[] { new VertexElement(VertexElementType.Position3D, false), new VertexElement(VertexElementType.Normal, false), new VertexElement(VertexElementType.TextureUV, false) });
		private VertexFormat PositionNormalTexturedCompressed = new VertexFormat(new VertexElement[] { new VertexElement(VertexElementType.Position3D, true), new VertexElement(VertexElementType.Normal, true), new VertexElement(VertexElementType.TextureUV, true) });
		/// <summary>
		/// Vertex size counted in 2-byte units for compressed formats or 4-byte units otherwise,
		/// i.e. the distance between the same slot of neighbouring vertices in ShortData or
		/// FloatData.
		/// </summary>
		private int vertexFormatLength;
		/// <summary>
		/// Multiplier applied to positions and heights in the compressed path (1 for floats);
		/// Render scales the mesh by its inverse to restore world size.
		/// </summary>
		private float compressionScaleFactor;

		[Browsable(true), Category("General"), Description("If the plane is updated and rendered at all")]
			public bool      Enabled                { get; set; }
		[Browsable(true), Category("Rendering"), Description("If the plane should always face the camera. Note: Set MoveFactor to 0, enable Unlit, use CameraDistance")]
			public bool      FaceCamera             { get; set; }
		[Browsable(true), Category("General"), Description("Width of plane")]
		public float         Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("General"), Description("Height of plane")]
		public float         Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("Rendering"), Description("If plane uses directional lighting, or no lighting")]
		public bool          UnLit                  {
			get
			{
				return this.unLit;
			}
			set
			{
				this.unLit = value;
				// Clearing the material makes ReInitialize choose the shader again, since the
				// unlit and directional shaders differ.
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("Water"), Description("If plane uses advanced water shader")]
		public bool          AdvancedWaterShader    {
			get
			{
				return this.advancedWaterShader;
			}
			set
			{
				this.advancedWaterShader = value;
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("Rendering"), Description("How often the plane quads get cut in 4 pieces. Max of 7.")]
		public int           TessellationIterations {
			get
			{
				return this.tessellationIterations;
			}
			set
			{
				// Clamped to 0..7; at 7 the grid has 129 x 129 = 16641 vertices, which fits the
				// ushort index casts, while 8 would give 257 x 257 = 66049, above 65535.
				this.tessellationIterations = value;
				if (this.tessellationIterations > 7)
					this.tessellationIterations = 7;
				if (this.tessellationIterations < 0)
					this.tessellationIterations = 0;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("Rendering"), Description("Material used to display the plane")]
		public string        MaterialName           {
			get
			{
				return this.materialName;
			}
			set
			{
				this.materialName = value;
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), DisplayName("WaterNormalMap"), Description("Normal map used for the advanced water shader")]
		public string        WaterNormalMap         {
			get
			{
				return this.waterNormalMap;
			}
			set
			{
				this.waterNormalMap = value;
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), DisplayName("WaterReflectionCubeMap"), Description("Second normal map used for the advanced water shader")]
		public string        ReflectionCubeMap      {
			get
			{
				return this.reflectionCubeMap;
			}
			set
			{
				this.reflectionCubeMap = value;
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), DisplayName("WaterColor"), Description("Normal map used for the advanced water shader")]
		public Color         WaterColor             {
			get
			{
				return this.waterColor;
			}
			set
			{
				this.waterColor = value;
				this.material = null;
				this.ReInitialize();
			}
		}
		[Browsable(true), Category("Wave"), Description("Height of waves (-height to +height)")]
		public float         WaveHeight             { get; set; }
		[Browsable(true), Category("Wave"), Description("Animation speed of waves")]
		public float         WaveSpeed              { get; set; }
		[Browsable(true), Category("Wave"), Description("Size of individual wave")]
		public float         WaveLength             { get; set; }
		[Browsable(true), Category("Rendering"), Description("U/V animation of texture. Used to simulate flow.")]
		public Point         TextureAnimation       { get; set; }
		[Browsable(true), Category("Rendering"), Description("Wave function animation. Used to simulate flow.")]
		public Point         WaveAnimation          { get; set; }
		[Browsable(true), Category("Rendering"), Description("How often the texture gets repeated over whole plane")]
		public float         TextureRepeat          { get; set; }
		[Browsable(true), Category("General"), Description("Position of plane. Z is important for placing water/lava  planes. X/Y normally get autocalculated if MoveWithCamera is true")]
		public Vector        Position { 
			get
			{
				return this.position;
			}
			set
			{
				// The move is converted into texture repeats and added to textureOffset. Example:
				// Width 10, TextureRepeat 2, MoveFactor 1, moving X by 5 gives 5 * 1 / (10 / 2) =
				// 1 repeat; with MoveFactor 0 the texture offset is unchanged.
				Vector OffsetTranslation = value - this.position;
				OffsetTranslation.X = OffsetTranslation.X * this.MoveFactor / (this.Width / this.TextureRepeat);
				OffsetTranslation.Y = OffsetTranslation.Y * this.MoveFactor / (this.Height / this.TextureRepeat);
				this.position = value;
				this.textureOffset = new Point(this.textureOffset.X + OffsetTranslation.X, this.textureOffset.Y + OffsetTranslation.Y);
			}
		}
		[Browsable(true), Category("Rendering"), Description("Rotates plane around Z axis. Used to align plane with camera")]
		public float         ZRotation              { get; set; }
		[Browsable(true), Category("Rendering"), Description("If set to 1. the camera moves over an endless plane. If set to 0, the plane stays the same all the time")]
		public float         MoveFactor             { get; set; }
		[Browsable(true), Category("General"), Description("If the plane automatically moves with camera. Leave at true.")]
		public bool          MoveWithCamera         { get; set; }
		[Browsable(true), Category("Rendering"), Description("The distance to camera in FaceCamera mode. Used for sky.")]
		public float         CameraDistance         { get; set; }
		[Browsable(true), Category("Rendering"), Description("Intensity of shadow relative to wave height")]
		public float         ShadowIntensity        { get; set; }

		/// <summary>
		/// Only sets defaults and runs no ReInitialize, so material, geometryData and geometry stay
		/// null until a rebuilding setter, LoadFromXml or the other constructor runs; Render
		/// depends on them.
		/// </summary>
		public BackgroundPlane()
		{
			this.Enabled            = true;
			this.FaceCamera         = false;
			this.WaveHeight         = 0.0f;
			this.WaveSpeed          = 0.0f;
			this.WaveLength         = 10.0f;
			this.TextureAnimation   = Point.Zero;
			this.TextureRepeat      = 1.0f;
			this.MoveFactor         = 0.0f;
			this.ZRotation          = 0.0f;
			this.MoveWithCamera     = true;
			this.CameraDistance     = 50.0f;
			this.ShadowIntensity    = 4.0f;
			this.WaveAnimation      = Point.Zero;
			this.renderMatrix       = Matrix.Identity;
			this.position           = Vector.Zero;
			this.width              = 10;
			this.height             = 10;
			this.tessellationIterations = 0;
			this.materialName       = "";
			this.waterNormalMap     = "";
			this.reflectionCubeMap  = "";
			this.unLit              = true;
		}

		/// <summary>
		/// Assigns the fields directly, skipping the setters' rebuilds and the 0..7 clamp on
		/// tessellation, then builds everything once.
		/// </summary>
		public BackgroundPlane(float width, float height, int tessellationIterations, string materialName, bool unLit)
			: this()
		{
			this.width = width;
			this.height = height;
			this.tessellationIterations = tessellationIterations;
			this.materialName = materialName;
			this.unLit = unLit;
			this.ReInitialize();
		}

		/// <summary>
		/// Releases only the geometry; a later ReInitialize creates a new one.
		/// </summary>
		public void          Dispose()
		{
			if (this.geometry != null)
			{
				this.geometry.Dispose();
				this.geometry = null;
			}
		}

		/// <summary>
		/// Rebuilds all buffers for the current size, tessellation and lighting. The order matters:
		/// the material sets the compression flag, which picks the vertex format, which sizes
		/// vertexData and geometryData before the index and vertex loops fill them.
		/// </summary>
		private void         ReInitialize()
		{
			VertexFormat vertexFormat;

			if (this.material == null) // Try load material
			{
				MaterialData materialData;

				materialData = new MaterialData();
				// AdvancedWaterShader takes precedence over UnLit; only when both are false is the
				// directional lit shader used.
				materialData.ShaderName = this.AdvancedWaterShader ? "TexturedShader3DWater" : (this.UnLit ? "TexturedShader3D" : "DirectionalTextured");
				materialData.DiffuseMapName = this.MaterialName;

				this.material = new Material(materialData);
				this.material.DrawLayer = RenderLayer.Background;
				this.compressedVertexData = this.material.IsCompressed;
			}

			// The lit formats carry a normal slot because the directional shader uses one;
			// UpdateVertices only writes normals when UnLit is false, matching this choice.
			if (this.UnLit)
			{
				vertexFormat = (this.compressedVertexData ? this.Position3DTexturedCompressed : this.Position3DTextured);
			}
			else
			{
				vertexFormat = (this.compressedVertexData ? this.PositionNormalTexturedCompressed : this.PositionNormalTextured);
			}

			this.vertexFormatLength = vertexFormat.LengthInBytes / (vertexFormat.IsCompressed ? 2 : 4);
			// Example with 2 iterations: stride 2^2 + 1 = 5, 25 vertices, 4^2 = 16 quads and 96
			// indices.
			this.vertexStride = MathHelper.Round(MathHelper.Pow(2, this.tessellationIterations)) + 1;
			this.vertexCount  = this.vertexStride * this.vertexStride; 
			this.quadCount    = MathHelper.Round(MathHelper.Pow(4, this.tessellationIterations));
			this.indexCount   = this.quadCount * 6;
			this.vertexData   = new ArrayWrapper(this.vertexCount * vertexFormat.LengthInBytes);
			// The geometry data must exist before InitializeIndices, which writes into its index
			// array.
			this.geometryData = new GeometryData("<BackgroundPlane>", this.vertexCount, vertexFormat, this.indexCount, false, false);
			this.InitializeIndices();
			this.InitializeVertices();

			// The previous geometry is disposed before being replaced, so rebuilding repeatedly
			// does not keep old geometry objects alive here.
			if (this.geometry != null)
			{
				this.geometry.Dispose();
				this.geometry = null;
			}

			this.geometry = Geometry.Create(this.geometryData);
		}

		/// <summary>
		/// Emits two triangles per grid cell, (v00, v10, v11) and (v00, v11, v01), row by row.
		/// Example with stride 3, first cell: 0, 1, 4 and 0, 4, 3.
		/// </summary>
		private void         InitializeIndices()
		{
			int index = 0;

			for (int y = 0, stride = this.vertexStride - 1; y < stride; y++)
			{
				for (int x = 0; x < stride; x++)
				{
					this.geometryData.Indices[index++] = (ushort) (y * this.vertexStride + x);
					this.geometryData.Indices[index++] = (ushort) (y * this.vertexStride + x + 1);
					this.geometryData.Indices[index++] = (ushort) ((y + 1) * this.vertexStride + x + 1);
					this.geometryData.Indices[index++] = (ushort) (y * this.vertexStride + x);
					this.geometryData.Indices[index++] = (ushort) ((y + 1) * this.vertexStride + x + 1);
					this.geometryData.Indices[index++] = (ushort) ((y + 1) * this.vertexStride + x);
				}
			}
		}

		/// <summary>
		/// Fills the starting vertex data: a flat grid centred on the origin at z 0, an upward
		/// normal when lit, and UVs spanning TextureRepeat rotated by ZRotation and shifted by
		/// textureOffset.
		/// </summary>
		private void         InitializeVertices()
		{
			// Example: Width 10, Height 20 gives 200 / 20 = 10, so the grid spans -100..100 on its
			// longer side; 100 * 163.835 = 16383.5 stays within short range. Max with 1 stops tiny
			// planes from giving a huge factor.
			this.compressionScaleFactor = (this.compressedVertexData ? 200.0f / MathHelper.Max(1, MathHelper.Max(this.Width, this.Height)) : 1.0f);

			int   stride          = this.vertexStride - 1;
			float width           = this.Width * this.compressionScaleFactor;
			float height          = this.Height * this.compressionScaleFactor;
			float halfWidth       = width / 2;
			float halfHeight      = height / 2;
			float xOffset         = width / stride;
			float yOffset         = height / stride;
			// UV step per grid cell, so coordinates run from 0 at the first vertex to
			// TextureRepeat at the last before rotation.
			float rotationOffsetY = this.TextureRepeat / stride;

			// Calculate our texture coord offset after rotation
			float cosZ = MathHelper.Cos(this.ZRotation);
			float sinZ = MathHelper.Sin(this.ZRotation);
			float rx;
			float ry;

			if (this.compressedVertexData)
			{
				short[]    shortData      = this.vertexData.ShortData;
				sbyte[]    signedByteData = this.vertexData.SignedByteData;
				int        index          = 0;

				for (int y = 0; y < this.vertexStride; y++)
				{
					float yf = -halfHeight + y * yOffset;

					for (int x = 0; x < this.vertexStride; x++)
					{
						// Positions are stored as shorts after multiplying by 163.835;
						// UpdateVertices divides by the same value when reading heights back.
						shortData[index++] = (short)((-halfWidth + x * xOffset) * 163.835f);
						shortData[index++] = (short)((yf)                       * 163.835f);
						shortData[index++] = 0;
						// The fourth short of the position is left unwritten, keeping the next
						// element aligned.
						index++;

						// Lit vertices get a straight-up normal, written through the signed byte
						// view and occupying two shorts.
						if (!this.UnLit)
						{
							signedByteData[index * 2 + 0] = 0;
							signedByteData[index * 2 + 1] = 0;
							signedByteData[index * 2 + 2] = (sbyte) Math.Round(127.0);
							index += 2;
						}

						// The UV grid offset is rotated by ZRotation about the first vertex, so
						// texture orientation can follow the plane's rotation.
						rx = rotationOffsetY * x;
						ry = rotationOffsetY * y;
						// Calculated rotated texture coordinates
						shortData[index++] = (short) ((this.textureOffset.X + (rx * cosZ - ry * sinZ)) * 4095.875f);
						shortData[index++] = (short) ((this.textureOffset.Y + (rx * sinZ + ry * cosZ)) * 4095.875f);
					}
				}
			}
			else
			{
				float[] floatData = this.vertexData.FloatData;
				int     index     = 0;

				for (int y = 0; y < this.vertexStride; y++)
				{
					float yf = -halfHeight + y * yOffset;

					for (int x = 0; x < this.vertexStride; x++)
					{
						floatData[index++] = -halfWidth + x * xOffset;
						floatData[index++] = yf;
						floatData[index++] = 0.0f;

						if (!this.UnLit)
						{
							floatData[index++] = 0.0f;
							floatData[index++] = 0.0f;
							floatData[index++] = 1.0f;
						}

						rx = rotationOffsetY * x;
						ry = rotationOffsetY * y;
						// Calculated rotated texture coordinates
						floatData[index++] = this.textureOffset.X + (rx * cosZ - ry * sinZ);
						// In the float path V is stored as TextureRepeat minus the rotated value,
						// and UpdateVertices writes it the same way.
						floatData[index++] = (this.TextureRepeat - (this.textureOffset.Y + (rx * sinZ + ry * cosZ)));
					}
				}
			}
		}

		/// <summary>
		/// Product of sines in x and y, so a distance of one WaveLength gives an argument of 360;
		/// the time factor makes the whole pattern rise and fall. Multiplying by
		/// compressionScaleFactor keeps heights in the same scaled units as the compressed
		/// positions.
		/// </summary>
		private float        GetHeight(float x, float y, float time)
		{
			return (MathHelper.Sin(x*360/this.WaveLength) * MathHelper.Sin(y*360/this.WaveLength) * MathHelper.Sin(time) * this.compressionScaleFactor);
		}

		/// <summary>
		/// Runs every Render: keeps each vertex's x and y from InitializeVertices and rewrites its
		/// height, its normal when lit, and its UVs from the current offsets.
		/// </summary>
		private void         UpdateVertices()
		{
			// Milliseconds wrap every 36 seconds; with WaveSpeed 1 the time argument runs 0 to 360
			// over that period, and WaveSpeed 2 covers 0 to 720.
			float     time        = (Time.Milliseconds % 36000) * this.WaveSpeed / 100.0f;
			int       stride      = this.vertexStride - 1;
			float     textureOffsetX = (this.TextureRepeat / stride);
			float     cosZ        = MathHelper.Cos(this.ZRotation);
			float     sinZ        = MathHelper.Sin(this.ZRotation);
			float     rotX, rotY;
			float     offsetX     = this.Width / stride;
			float     offsetY     = this.Height / stride;
			Vector    normal      = Vector.Zero;
			float     height      = 0;
			float     heightLeft  = 0;
			float     heightUp    = 0;
			float     shadowIntensity;

			// All Calculations for compressed VertexData
			if (this.compressedVertexData)
			{
				// Heights here are larger by compressionScaleFactor, so dividing the intensity by
				// it gives the same slopes, and the same normals, as the float path.
				shadowIntensity = this.ShadowIntensity / this.compressionScaleFactor;
				short[]    shortData      = this.vertexData.ShortData;
				sbyte[]    signedByteData = this.vertexData.SignedByteData;
				int        length         = this.vertexData.ShortLength;
				int        index          = 0;

				for (int y = 0; y < this.vertexStride; y++)
				{
					for (int x = 0; x < this.vertexStride; x++)
					{
						// Skips the stored x and y, which never change after InitializeVertices.
						index += 2;
						// The wave is sampled at waveOffset plus Position scaled by MoveFactor
						// plus the rotated grid offset; offsetX uses the unscaled Width, so wave
						// spacing is in world units.
						rotX = x * offsetX;
						rotY = y * offsetY;

						// Calc height at this position
						height = this.GetHeight(this.waveOffset.X + (this.Position.X * this.MoveFactor) + (rotX * cosZ - rotY * sinZ), this.waveOffset.Y + (this.Position.Y * this.MoveFactor) + (rotX * sinZ + rotY * cosZ), time) * this.WaveHeight;

						// The short after the height is the unwritten fourth slot from
						// InitializeVertices, skipped by the following index step.
						shortData[index++] = (short)(height * 163.835f);
						index++;
	
						// If Mesh is lit, we also need to calculate normals for this position
						if (!this.UnLit)
						{
							// Reads the already stored heights of the vertex one step back in
							// memory and one row back; adding length before the remainder keeps
							// the index non-negative for the first row and column, which wrap to
							// the end of the buffer.
							heightLeft = shortData[(index - 2 - this.vertexFormatLength + length) % length] / 163.835f;
							heightUp =   shortData[(index - 2 - this.vertexFormatLength * this.vertexStride + length) % length] / 163.835f;
							// The normal tilts by the height difference to the left and upper
							// neighbours, scaled by the shadow intensity, with z fixed at 1 before
							// normalising.
							normal.X = (heightLeft - height) * shadowIntensity;
							normal.Y = (heightUp - height) * shadowIntensity;
							normal.Z = 1.0f;
							normal.Normalize();
							signedByteData[index * 2 + 0] = (sbyte) Math.Round(normal.X * 127.0f);
							signedByteData[index * 2 + 1] = (sbyte) Math.Round(normal.Y * 127.0f);
							signedByteData[index * 2 + 2] = (sbyte) Math.Round(normal.Z * 127.0f);
							index += 2;
						}

						rotX = textureOffsetX * x;
						rotY = textureOffsetX * y;
						// Calculated rotated texture coordinates
						shortData[index++] = (short) ((this.textureOffset.X + (rotX * cosZ - rotY * sinZ)) * 4095.875f);
						shortData[index++] = (short) ((this.textureOffset.Y + (rotX * sinZ + rotY * cosZ)) * 4095.875f);
					} // END for (int x
				} // END: for (int Y
			} // END of: if (this.compressedVertexData)
			// All Calculations for float VertexData
			else
			{
				float[]    floatData = this.vertexData.FloatData;
				int        length    = this.vertexData.FloatLength;
				int        index     = 0;

				for (int y = 0; y < this.vertexStride; y++)
				{
					for (int x = 0; x < this.vertexStride; x++)
					{
						// Same layout walk as the compressed branch but on floats, with no fourth
						// position slot, so the height is at index - 1 after being written.
						index += 2;
						rotX = x * offsetX;
						rotY = y * offsetY;

						// Calc height at this position
						height = this.GetHeight(this.waveOffset.X + (this.Position.X * this.MoveFactor) + (rotX * cosZ - rotY * sinZ), this.waveOffset.Y + (this.Position.Y * this.MoveFactor) + (rotX * sinZ + rotY * cosZ), time) * this.WaveHeight;

						floatData[index++] = height;
	
						// If Mesh is lit, we also need to calculate normals for this position
						if (!this.UnLit)
						{
							// Neighbour heights come from the previous vertex and the previous
							// row, which this pass has already rewritten except where the index
							// wraps to the buffer's end.
							heightLeft = floatData[(index - 1 - this.vertexFormatLength + length) % length];
							heightUp =   floatData[(index - 1 - this.vertexFormatLength * this.vertexStride + length) % length];

							normal.X = (heightLeft - height) * this.ShadowIntensity;
							normal.Y = (heightUp - height) * this.ShadowIntensity;
							normal.Z = 1.0f;
							normal.Normalize();
							floatData[index++] = normal.X;
							floatData[index++] = normal.Y;
							floatData[index++] = normal.Z;
						}

						rotX = textureOffsetX * x;
						rotY = textureOffsetX * y;
						// Calculated rotated texture coordinates
						floatData[index++] = this.textureOffset.X + (rotX * cosZ - rotY * sinZ);
						floatData[index++] = (this.TextureRepeat - (this.textureOffset.Y + (rotX * sinZ + rotY * cosZ)));
					} // END for (int x
				} // END: for (int Y
			} // END of: else of if (this.compressedVertexData)
		} // END of function

		/// <summary>
		/// Replaces the rotation part of the matrix with a basis facing the camera; it overwrites
		/// any Z rotation set before it, and the scale is applied afterwards.
		/// </summary>
		private void         SetupBillboardTransform(ref Matrix transform)
		{
			// The front axis is the cross product of the camera's right and up vectors; up2 is
			// then rebuilt so right, up2 and front are mutually perpendicular.
			Vector front   = Vector.Cross(Screen.ViewInverse.Right, Screen.ViewInverse.Up);
			Vector up      = Screen.ViewInverse.Up;
			Vector right, up2;

			front.Normalize();
			right = Vector.Cross(up, front);
			up2   = Vector.Cross(front, right);

			transform.Right = right;
			transform.Up   = up2;
			transform.Front = front;
		}

		/// <summary>
		/// Moves the plane with the camera when enabled; going through the Position setter also
		/// shifts textureOffset by the same move.
		/// </summary>
		public void          Tick()
		{
			if (!this.Enabled)
				return;

			if (this.MoveWithCamera)
			{
				// The negated front of the inverse view matrix is used as the viewing direction.
				Vector projectionVector = -Screen.ViewInverse.Front;

				projectionVector.Normalize();

				if (this.FaceCamera)
				{
					// In FaceCamera mode the plane sits CameraDistance units ahead of the camera
					// position along that direction.
					this.Position = Screen.ViewInverse.Translation + projectionVector * this.CameraDistance;
				}
				else
				{
					Delta.Utilities.Datatypes.Point centerPoint = Delta.Utilities.Datatypes.Point.Half;
					// Otherwise the screen centre ray is intersected with a horizontal plane at
					// the current Z, and only X and Y follow the hit point, so the height of the
					// plane never changes here.
					Plane waterPlane = new Plane(Vector.UnitZ, new Vector(0.0f, 0.0f, this.Position.Z));
					Vector vector = PhysicsHelper.GetPlaneIntersectionFromScreenPoint(centerPoint, waterPlane);
					float z = this.Position.Z;

					this.Position = new Vector(vector.X, vector.Y, z);
				}
			}
		}

		public void          Render()
		{
			if (!this.Enabled)
				return;

			// Advances the UV scroll by the frame time, then removes the whole part; the cast
			// truncates toward zero, so 2.3 becomes 0.3 and -1.4 becomes -0.4, keeping the offset
			// within -1..1.
			this.textureOffset += this.TextureAnimation * Time.RenderDelta;
			int tempIntForSubtraction = (int) this.textureOffset.X;
			this.textureOffset.X -= tempIntForSubtraction;
			tempIntForSubtraction = (int) this.textureOffset.Y;
			this.textureOffset.Y -= tempIntForSubtraction;
			this.waveOffset += this.WaveAnimation * Time.RenderDelta;

			// The vertex data is recomputed and the whole buffer rewritten every frame, with the
			// used counts reset first so exactly one full grid is recorded.
			this.UpdateVertices();
			this.geometryData.ResetUsedVerticesAndIndices();
			this.geometryData.AddNumberOfUsedVertices(this.vertexCount);
			this.geometryData.AddNumberOfUsedIndices(this.indexCount);
			this.geometryData.writer.Write(this.vertexData.ByteData);
			this.geometryData.HasDataChanged = true;
			// Built in order rotation, optional billboard basis, then the inverse compression
			// scale, with the translation set last so it is not scaled.
			this.renderMatrix = Matrix.Identity;
			if (this.ZRotation != 0.0f)
			{
				this.renderMatrix = Matrix.CreateRotationZ(this.ZRotation);
			}
			if (this.FaceCamera)
			{
				this.SetupBillboardTransform(ref this.renderMatrix);
			}
			// Undoes compressionScaleFactor; in the float path the factor is 1 and this is an
			// identity scale.
			Matrix scaleMatrix = Matrix.CreateScale(1.0f / this.compressionScaleFactor);
			Matrix.Multiply(ref this.renderMatrix, ref scaleMatrix, ref this.renderMatrix);
			this.renderMatrix.Translation = this.Position;
			this.material.Draw(this.geometry, ref this.renderMatrix, null, PreciseColor.Unused, PreciseColor.Unused, PreciseColor.White);
		}

		/// <summary>
		/// Identifiers are not used for this type.
		/// </summary>
		public void          SetIdentifier(int identifier)
		{
			// Never needed
		}

		/// <summary>
		/// Always returns -1, whatever the argument.
		/// </summary>
		public int           GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		/// <summary>
		/// Writes every setting as a string attribute on a new node named by the keyword;
		/// AdvancedWaterShader is not among them.
		/// </summary>
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode saveNode = info.SaveToXml<BackgroundPlane>(parentNode, BackgroundPlane.BackgroundPlaneKeyword, this);

			// Write props
			saveNode.AddAttribute(BackgroundPlane.EnabledProperty,              this.Enabled.ToString());
			// Booleans use ToString, giving text that Boolean.Parse in LoadFromXml reads back.
			saveNode.AddAttribute(BackgroundPlane.FaceCameraProperty,           this.FaceCamera.ToString());
			saveNode.AddAttribute(BackgroundPlane.UnLitProperty,                this.UnLit.ToString());
			saveNode.AddAttribute(BackgroundPlane.MoveWithCameraProperty,       this.MoveWithCamera.ToString());
			saveNode.AddAttribute(BackgroundPlane.MaterialNameProperty,         this.MaterialName);
			saveNode.AddAttribute(BackgroundPlane.WaterNormalMapNameProperty,   this.WaterNormalMap);
			saveNode.AddAttribute(BackgroundPlane.ReflectionMapNameProperty,    this.ReflectionCubeMap);
			saveNode.AddAttribute(BackgroundPlane.WaterColorProperty,           this.WaterColor.ToString());
			// Numbers are written with the invariant culture so files read the same whatever the
			// machine's locale, matching the invariant parsing in LoadFromXml.
			saveNode.AddAttribute(BackgroundPlane.TessellationIterationsProperty,this.TessellationIterations.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.WidthProperty,                this.Width.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.HeightProperty,               this.Height.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.WaveHeightProperty,           this.WaveHeight.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.WaveSpeedProperty,            this.WaveSpeed.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.WaveLengthProperty,           this.WaveLength.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.TextureRepeatProperty,        this.TextureRepeat.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.ZRotationProperty,            this.ZRotation.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.CameraDistanceProperty,       this.CameraDistance.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.MoveFactorProperty,           this.MoveFactor.ToString(CultureInfo.InvariantCulture.NumberFormat));
			saveNode.AddAttribute(BackgroundPlane.ShadowIntensityProperty,      this.ShadowIntensity.ToString(CultureInfo.InvariantCulture.NumberFormat));
			// Vectors, points and colours use their own ToString, paired with the FromString calls
			// in LoadFromXml.
			saveNode.AddAttribute(BackgroundPlane.PositionProperty,             this.Position.ToString());
			saveNode.AddAttribute(BackgroundPlane.TextureAnimationProperty,     this.TextureAnimation.ToString());
			saveNode.AddAttribute(BackgroundPlane.WaveAnimationProperty,        this.WaveAnimation.ToString());

			return saveNode;
		}

		/// <summary>
		/// Reads the attributes into the plane, then rebuilds once at the end. Fields written
		/// directly skip their setters' rebuilds and the tessellation clamp; parse errors from
		/// missing or malformed attributes propagate to the caller.
		/// </summary>
		public void          LoadFromXml(XmlNode node, XmlInfo info)
		{
			// Read props
			this.Enabled                = Boolean.Parse(node.GetAttribute(BackgroundPlane.EnabledProperty, false));
			this.FaceCamera             = Boolean.Parse(node.GetAttribute(BackgroundPlane.FaceCameraProperty, false));
			// Writing the unLit field skips the setter, so the material is not cleared here; only
			// the HdPhysics branch below clears it.
			this.unLit                  = Boolean.Parse(node.GetAttribute(BackgroundPlane.UnLitProperty, false));
			this.MoveWithCamera         = Boolean.Parse(node.GetAttribute(BackgroundPlane.MoveWithCameraProperty, false));
			this.materialName           = node.GetAttribute(BackgroundPlane.MaterialNameProperty, false);
			this.tessellationIterations = Int32.Parse(node.GetAttribute(TessellationIterationsProperty, false), NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
			this.width                  = Single.Parse(node.GetAttribute(BackgroundPlane.WidthProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.height                 = Single.Parse(node.GetAttribute(BackgroundPlane.HeightProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.WaveHeight             = Single.Parse(node.GetAttribute(BackgroundPlane.WaveHeightProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.WaveSpeed              = Single.Parse(node.GetAttribute(BackgroundPlane.WaveSpeedProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.WaveLength             = Single.Parse(node.GetAttribute(BackgroundPlane.WaveLengthProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.TextureRepeat          = Single.Parse(node.GetAttribute(BackgroundPlane.TextureRepeatProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.ZRotation              = Single.Parse(node.GetAttribute(BackgroundPlane.ZRotationProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.CameraDistance         = Single.Parse(node.GetAttribute(BackgroundPlane.CameraDistanceProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			this.MoveFactor             = Single.Parse(node.GetAttribute(BackgroundPlane.MoveFactorProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			// Uses the Position setter, which already reads the MoveFactor, Width, Height and
			// TextureRepeat loaded above to shift textureOffset.
			this.Position               = Vector.FromString(node.GetAttribute(BackgroundPlane.PositionProperty, false));
			this.TextureAnimation       = Point.FromString(node.GetAttribute(BackgroundPlane.TextureAnimationProperty, false));
			// Attributes added in later file versions are read only when CheckVersion passes;
			// otherwise the current values, such as the constructor defaults, stay.
			if (info.CheckVersion(9))
			{
				this.ShadowIntensity        = Single.Parse(node.GetAttribute(BackgroundPlane.ShadowIntensityProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat);
			}
			if (info.CheckVersion(12))
			{
				this.WaveAnimation     = Point.FromString(node.GetAttribute(BackgroundPlane.WaveAnimationProperty, false));
			}
			if (info.CheckVersion(142))
			{
				// These setters each clear the material and call ReInitialize, so this block
				// rebuilds three times before the final rebuild.
				this.WaterNormalMap    = node.GetAttribute(BackgroundPlane.WaterNormalMapNameProperty, false);
				this.ReflectionCubeMap = node.GetAttribute(BackgroundPlane.ReflectionMapNameProperty, false);
				this.WaterColor        = Color.FromString(node.GetAttribute(BackgroundPlane.WaterColorProperty, false));
			}
			// Without HdPhysics the plane becomes a flat, unlit, single-quad mesh, and the
			// material is dropped so the unlit shader is selected.
			if (!Setup.HdPhysics)
			{
				this.tessellationIterations = 0;
				this.WaveHeight = 0;
				this.unLit = true;
				this.material = null;
			}
			// Final rebuild for the loaded size, tessellation and lighting; it also creates the
			// material if none exists.
			this.ReInitialize();
		}
	}
}
