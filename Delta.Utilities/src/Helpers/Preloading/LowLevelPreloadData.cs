using System.Globalization;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.Engine
{
	/// <summary>
	/// Names of the single content files (effects, materials, meshes, sounds, ...) to preload. Instance
	/// counts of effects are for the engine's effect pools; only the names are kept here.
	/// </summary>
	public class LowLevelPreloadData : BasePreloadData
	{
		#region Methods
		public void AddEffect(string effectName, int count)
		{
			AddEntry("Effect", effectName);
		}

		public void AddEffectCount(string effectName, int count)
		{
			AddEntry("Effect", effectName);
		}

		public void AddMaterial(string materialName)
		{
			AddEntry("Material", materialName);
		}

		public void AddMesh(string meshName)
		{
			AddEntry("Mesh", meshName);
		}

		public void AddAnimations(string[] animationNames)
		{
			foreach (string animationName in animationNames)
			{
				AddEntry("Animation", animationName);
			}
		}

		public void AddFont(int fontSize)
		{
			AddEntry("Font", fontSize.ToString(CultureInfo.InvariantCulture));
		}
		#endregion
	}
}
