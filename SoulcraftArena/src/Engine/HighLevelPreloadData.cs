using System;
using System.Collections.Generic;
using Android.Runtime;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;

namespace SoulcraftArena.Engine
{
	/// <summary>
	/// Preload data for the high-level loading step.
	/// </summary>
	public class HighLevelPreloadData : BasePreloadData
	{
		#region Properties
		/// <summary>
		/// All scene names to load.
		/// </summary>
		public HashSet<Type> SceneNames;
		/// <summary>
		/// All unit names to load.
		/// </summary>
		public HashSet<Type> UnitNames;
		/// <summary>
		/// All heros whose individual resources should be loaded.
		/// </summary>
		public HashSet<HeroData> HeroDatas;
		/// <summary>
		/// All titans whose individual resources should be loaded.
		/// </summary>
		public HashSet<TitanData> TitanDatas;
		/// <summary>
		/// All skins whose individual resources should be loaded.
		/// </summary>
		public HashSet<SkinData> SkinDatas;
		/// <summary>
		/// The skill names to load onto a hero.
		/// </summary>
		public HashSet<string> HeroSkillNames;
		/// <summary>
		/// The skill names to load onto a titan.
		/// </summary>
		public HashSet<string> TitanSkillNames;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of the <see cref="HighLevelPreloadData"/> class.
		/// </summary>
		public HighLevelPreloadData()
		{
			// Every set is created here, so callers can add to and read them without null checks.
			SceneNames = new HashSet<Type>();
			UnitNames = new HashSet<Type>();
			HeroDatas = new HashSet<HeroData>();
			TitanDatas = new HashSet<TitanData>();
			SkinDatas = new HashSet<SkinData>();
			HeroSkillNames = new HashSet<string>();
			TitanSkillNames = new HashSet<string>();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds the name of scene to the loaded items.
		/// </summary>
		/// <param name="scene">The name of the scene to add.</param>
		public void AddScene(Type scene)
		{
			// Null scene types are skipped. Because this is a HashSet, adding the same type twice
			// stores it only once.
			if (scene != null)
			{
				SceneNames.Add(scene);
			}
		}
		/// <summary>
		/// Adds the name of a unit to the loaded items.
		/// </summary>
		/// <param name="unit">The name of the Unit to add.</param>
		public void AddUnit(Type unit)
		{
			// Null unit types are skipped. Duplicate types are stored only once.
			if (unit != null)
			{
				UnitNames.Add(unit);
			}
		}
		/// <summary>
		/// Adds the name of a hero data to the loaded items.
		/// </summary>
		/// <param name="heroData">The name of the hero data to add.</param>
		public void AddHeroData(HeroData heroData)
		{
			// Null entries are skipped. Equality follows HeroData's own Equals, so only an equal
			// instance counts as a duplicate.
			if (heroData != null)
			{
				HeroDatas.Add(heroData);
			}
		}
		/// <summary>
		/// Adds the name of a titan data to the loaded items.
		/// </summary>
		/// <param name="titanData">The name of the titan data to add.</param>
		public void AddTitanData(TitanData titanData)
		{
			// Null entries are skipped. Duplicates collapse according to TitanData equality.
			if (titanData != null)
			{
				TitanDatas.Add(titanData);
			}
		}
		/// <summary>
		/// Adds the name of a skin data to the loaded items.
		/// </summary>
		/// <param name="skinData">The name of the skin data to add.</param>
		public void AddSkinData(SkinData skinData)
		{
			// Null entries are skipped. Duplicates collapse according to SkinData equality.
			if (skinData != null)
			{
				SkinDatas.Add(skinData);
			}
		}
		/// <summary>
		/// Adds the name of a skill to load onto a hero.
		/// </summary>
		/// <param name="skillName">The name of the skill to add.</param>
		public void AddHeroSkillName(string skillName)
		{
			// Empty names are skipped. String comparison is ordinal and case sensitive, so names
			// differing only in case are both kept.
			if (skillName != "")
			{
				HeroSkillNames.Add(skillName);
			}
		}
		/// <summary>
		/// Adds the name of a skill to load onto a titan.
		/// </summary>
		/// <param name="skillName">The name of the skill to add.</param>
		public void AddTitanSkillName(string skillName)
		{
			// Empty names are skipped. Case-sensitive duplicates collapse into one entry, and
			// names differing only in case are both kept.
			if (skillName != "")
			{
				TitanSkillNames.Add(skillName);
			}
		}
		#endregion
	}
}
