// Stand-in for the Delta engine's models, meshes and levels: no renderer, the animation state is kept and advanced.
using System.Collections.Generic;
using System.Globalization;
using Delta.ContentSystem;
using Delta.ContentSystem.Graphics;
using Delta.ContentSystem.Graphics.Vertices;
using Delta.Engine;
using Delta.Graphics;
using Delta.Rendering.Basics.Materials;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace Delta.Rendering.Models
{
	public enum AnimationPlayType
	{
		Loop,
		KeepLastFrame,
		KeepLastStep,
	}

	/// <summary>Told when an animation starts (isStarting) and when it has played to its end.</summary>
	public delegate void FrameTriggerDelegate(string animationName, bool isStarting);

	/// <summary>One animation clip; blank content plays for no time at all.</summary>
	public class AnimationData
	{
		public string Name { get; set; }
		public float BlendFactor { get; set; }
		public float Duration { get; set; }
		public float Elapsed { get; internal set; }
		public bool Finished { get; internal set; }
	}

	/// <summary>Clips played under one name (Idle, Run, ...), taken in turn.</summary>
	public class AnimationGroup
	{
		private readonly List<AnimationData> animations = new List<AnimationData>();
		private int nextIndex;
		private AnimationData activeAnimation;

		public AnimationGroup() { }

		internal AnimationGroup(string name)
		{
			Name = name;
			animations.Add(new AnimationData { Name = name });
		}

		public string Name { get; internal set; }
		public bool isActive { get; set; }
		public AnimationPlayType PlayType { get; set; }
		public bool Overridable { get; set; } = true;
		public bool IsOverridable => Overridable;
		public int BasePriority { get; set; }
		public int Priority { get; set; }

		public AnimationData GetActiveAnimation() => activeAnimation;

		public AnimationData GetNext()
		{
			if (animations.Count == 0)
			{
				return null;
			}
			activeAnimation = animations[nextIndex++ % animations.Count];
			return activeAnimation;
		}

		public void Reset()
		{
			isActive = false;
			nextIndex = 0;
			activeAnimation = null;
			Priority = BasePriority;
		}
	}

	/// <summary>
	/// A model's animation groups by name. The animation content isn't shipped, so a group asked
	/// for by name is made blank (one clip of that name) on first request.
	/// </summary>
	public class AnimationGroupList
	{
		private readonly Dictionary<string, AnimationGroup> groups = new Dictionary<string, AnimationGroup>();
		private readonly List<(string, string)> swaps = new List<(string, string)>();

		public int Count => groups.Count;

		public AnimationGroup Get(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (!groups.TryGetValue(name, out AnimationGroup group))
			{
				group = new AnimationGroup(name);
				groups.Add(name, group);
			}
			return group;
		}

		/// <summary>Exchanges the groups played under two names, until RevertSwap.</summary>
		public void Swap(string sourceName, string destName)
		{
			AnimationGroup source = Get(sourceName);
			groups[sourceName] = Get(destName);
			groups[destName] = source;
			swaps.Add((sourceName, destName));
		}

		public void RevertSwap()
		{
			for (int i = swaps.Count - 1; i >= 0; i--)
			{
				(string sourceName, string destName) = swaps[i];
				AnimationGroup source = groups[sourceName];
				groups[sourceName] = groups[destName];
				groups[destName] = source;
			}
			swaps.Clear();
		}
	}

	/// <summary>Plays one clip at a time and reports its start and end.</summary>
	public class AnimationPlayer
	{
		private AnimationData current;
		private float speed = 1;

		public FrameTriggerDelegate FrameTriggerEvent { get; set; }
		public Matrix[] CurrentBoneMatrices { get; } = new Matrix[0];

		public void PlayAnimation(AnimationData animation)
		{
			current = animation;
			if (animation != null)
			{
				animation.Elapsed = 0;
				animation.Finished = false;
				FrameTriggerEvent?.Invoke(animation.Name, true);
			}
		}

		public void BlendAnimation(AnimationData animation) => PlayAnimation(animation);

		public void SetAnimationSpeed(float factor) => speed = factor;

		public void ResetAllAnimations() => current = null;

		/// <summary>Advances the clip; gives it back while it plays and once more when it ends.</summary>
		internal AnimationData Update(float timeDelta)
		{
			if (current == null || current.Finished)
			{
				return null;
			}
			current.Elapsed += timeDelta * speed;
			if (current.Elapsed >= current.Duration)
			{
				current.Finished = true;
				FrameTriggerEvent?.Invoke(current.Name, false);
			}
			return current;
		}
	}

	/// <summary>A mesh by content name; what the project doesn't ship is an empty mesh of that name.</summary>
	public class Mesh
	{
		public static List<MeshDrawCall> DrawCallList { get; } = new List<MeshDrawCall>();

		public Mesh(string name) : this(name, true) { }

		/// <summary>
		/// Art isn't shipped, so a mesh is blank. Only a collision mesh a level walks on is content
		/// (Content/name.xml: Vertex nodes with a Position, Triangle nodes with three Indices).
		/// </summary>
		public Mesh(string name, bool loadMaterial)
		{
			Name = name;
			Material = new Material(null);
			string path = ContentRegistry.FindFile(name ?? "", ".xml");
			XmlNode node = path != null ? XmlNode.LoadFile(path) : null;
			XmlNode[] vertices = node != null ? node.GetAllChildren("Vertex") : new XmlNode[0];
			XmlNode[] triangles = node != null ? node.GetAllChildren("Triangle") : new XmlNode[0];
			GeometryData data = new GeometryData(name, vertices.Length,
				new VertexFormat(new[] { new VertexElement(VertexElementType.Position3D, false) }), triangles.Length * 3, false, false);
			foreach (XmlNode vertex in vertices)
			{
				Vector position = Vector.FromString(vertex.GetAttribute("Position"));
				data.writer.Write(position.X);
				data.writer.Write(position.Y);
				data.writer.Write(position.Z);
			}
			data.AddNumberOfUsedVertices(vertices.Length);
			for (int i = 0; i < triangles.Length; i++)
			{
				string[] indices = triangles[i].GetAttribute("Indices").Split(',');
				for (int corner = 0; corner < 3; corner++)
				{
					data.Indices[i * 3 + corner] = ushort.Parse(indices[corner].Trim(), CultureInfo.InvariantCulture);
				}
			}
			Geometry = Geometry.Create(data);
		}

		public string Name { get; private set; }
		public Geometry Geometry { get; private set; }
		public Material Material { get; private set; }
		public Vector PositionOffset { get; set; }

		public static Mesh CreateBox(string name, float width, float depth, float height, MaterialData materialData) =>
			new Mesh(name, true);

		public static void DrawWithPass(MeshDrawCall drawCall) { }

		public void Draw(ref Matrix transform) { }
	}

	/// <summary>A mesh queued for drawing in a later pass.</summary>
	public class MeshDrawCall { }

	/// <summary>A model by content name: its mesh and animations.</summary>
	public class Model
	{
		public Model(string name)
		{
			Mesh = new Mesh(name, true);
		}

		public Mesh Mesh { get; private set; }
		public AnimationPlayer Animation { get; } = new AnimationPlayer();
		public AnimationGroupList AnimationGroups { get; } = new AnimationGroupList();
		public PreciseColor BlendColor { get; set; } = PreciseColor.White;
		public bool IsTransparent { get; set; }
		public bool IsAnimated { get; private set; }

		/// <summary>Loads the named animation files (none are shipped: their groups come blank on request).</summary>
		public void LoadAnimations(string[] animationNames) => IsAnimated |= animationNames != null && animationNames.Length > 0;

		/// <summary>Advances the playing clip by the frame time; gives it back while it plays and when it ends.</summary>
		public AnimationData UpdateAnimation() => Animation.Update(Time.RenderDelta);

		public void Draw() { }
		public void Draw(ref Matrix transform) { }
		public void DrawCentered() { }
		public void Dispose() { }
	}

	/// <summary>A level's scenery by content name; what the project doesn't ship has no meshes.</summary>
	public class Level
	{
		public List<Mesh> levelMeshes = new List<Mesh>();

		public Level(string name) { }

		public bool IsFrustumCullingOn { get; set; }
		public int RenderedMeshes => 0;

		public void Draw(ref Matrix transform) { }
	}
}
