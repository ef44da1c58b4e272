// Stand-in for the Delta engine's graphics content data: vertex formats, geometry and material descriptions, no GPU.
using System.IO;
using Delta.ContentSystem.Graphics.Vertices;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;

namespace Delta.ContentSystem.Graphics
{
	public class MaterialData
	{
		public string ShaderName { get; set; } = "";
		public string DiffuseMapName { get; set; } = "";
	}

	public class BoneData
	{
		public string Name { get; set; } = "";
		public int[] ChildrenIds { get; set; } = new int[0];
		public Matrix InverseTransformMatrix { get; set; } = Matrix.Identity;
	}

	/// <summary>
	/// Vertices written through <see cref="writer"/> in the vertex format, and 16 bit indices.
	/// Blank content has none of either and no bones.
	/// </summary>
	public class GeometryData
	{
		private readonly MemoryStream vertexStream = new MemoryStream();
		public readonly BinaryWriter writer;

		public GeometryData(string name, int numberOfVertices, VertexFormat format, int numberOfIndices,
			bool useSkinning, bool useDynamicData)
		{
			Format = format;
			Indices = new ushort[numberOfIndices];
			writer = new BinaryWriter(vertexStream);
		}

		public VertexFormat Format { get; private set; }
		public ushort[] Indices { get; private set; }
		public BoneData[] Bones { get; set; } = new BoneData[0];
		public int NumberOfUsedVertices { get; private set; }
		public bool HasDataChanged { get; set; }
		public BoundingBox BoundingBox { get; set; }
		public BoundingSphere BoundingSphere { get; set; }

		public void ResetUsedVerticesAndIndices()
		{
			NumberOfUsedVertices = 0;
			vertexStream.SetLength(0);
		}

		public void AddNumberOfUsedVertices(int count) => NumberOfUsedVertices += count;
		/// <summary>Nothing draws the indices, so the count isn't kept.</summary>
		public void AddNumberOfUsedIndices(int count) { }

		/// <summary>Position of a vertex written uncompressed with the position first, else zero.</summary>
		public Vector GetPosition(int vertexIndex)
		{
			int offset = vertexIndex * Format.LengthInBytes;
			byte[] data = vertexStream.GetBuffer();
			if (Format.IsCompressed || offset + 12 > vertexStream.Length)
			{
				return Vector.Zero;
			}
			return new Vector(System.BitConverter.ToSingle(data, offset), System.BitConverter.ToSingle(data, offset + 4),
				System.BitConverter.ToSingle(data, offset + 8));
		}
	}
}

namespace Delta.ContentSystem.Graphics.Vertices
{
	public enum VertexElementType
	{
		Position3D,
		TextureUV,
		Normal,
	}

	public class VertexElement
	{
		public VertexElement(VertexElementType type, bool isCompressed)
		{
			Type = type;
			IsCompressed = isCompressed;
		}

		public VertexElementType Type { get; private set; }
		public bool IsCompressed { get; private set; }

		/// <summary>Components of 4 bytes each, or of 2 bytes when compressed.</summary>
		public int LengthInBytes => (Type == VertexElementType.TextureUV ? 2 : 3) * (IsCompressed ? 2 : 4);
	}

	public class VertexFormat
	{
		public VertexFormat(VertexElement[] elements)
		{
			Elements = elements;
		}

		public VertexElement[] Elements { get; private set; }

		public int LengthInBytes
		{
			get
			{
				int length = 0;
				foreach (VertexElement element in Elements)
				{
					length += element.LengthInBytes;
				}
				return length;
			}
		}

		public bool IsCompressed => Elements.Length > 0 && Elements[0].IsCompressed;
	}
}

namespace Delta.ContentSystem.Graphics.ShaderFeatures
{
	[System.Flags]
	public enum ShaderFeatureFlags
	{
		VertexColors = 1,
	}
}
