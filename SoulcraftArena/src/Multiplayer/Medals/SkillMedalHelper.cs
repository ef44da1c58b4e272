using System.Collections.Generic;

namespace SoulcraftArena.Multiplayer.Medals
{
	/// <summary>
	/// Helper class for converting a skill value into a medal.
	/// </summary>
	public class SkillMedalHelper
	{
		/// <summary>
		/// List holding skill medal data for any category.
		/// </summary>
		List<KeyValuePair<float, MedalCategory>> skillData;
		
		/// <summary>
		/// Initializes a new instance of the SkillMedalHelper class.
		/// </summary>
		public SkillMedalHelper()
		{
			skillData = new List<KeyValuePair<float, MedalCategory>>();
		}
		
		/// <summary>
		/// Adds a medal entry by a minimum skill value.
		/// </summary>
		public void AddEntry(float minSkill, int category)
		{
			skillData.Add(new KeyValuePair<float, MedalCategory>(minSkill, (MedalCategory)category));
		}
		
		/// <summary>
		/// Gets a medal category for the specified skill level.
		/// This will also output the persentage of how close to the next medal the skill value is.
		/// </summary>
		public MedalCategory GetCategory(float skill, out byte percentToNextMedal)
		{
			percentToNextMedal = 0;
			
			int count = skillData.Count;
			
			float minSkill = 0.0f;
			MedalCategory lastMedalCategory = MedalCategory.Iron;
			
			// Entries must be added in ascending minSkill order. With 0.3 Bronze and 0.6 Silver,
			// skill 0.45 gives Bronze and (0.45-0.3)/(0.6-0.3)*100 = 50 percent; below 0.3 it
			// gives Iron, measured from 0.
			for (int i = 0; i < count; i++)
			{
				if (skill < skillData[i].Key)
				{
					percentToNextMedal = (byte)(((skill - minSkill) / (skillData[i].Key - minSkill)) * 100.0f);
					
					return lastMedalCategory;
				}
				
				minSkill = skillData[i].Key;
				lastMedalCategory = skillData[i].Value;
			}
			
			// Reached when skill meets the last threshold or the list is empty; the last entry's
			// category is ignored and the percent stays 0.
			return MedalCategory.Diamond;
		}
	}
}
