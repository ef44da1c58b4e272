using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Keeps only the players that last attacked a hero from the caster's team
	/// </summary>
	public class PlayerAttackingHeroFilter : BaseFilter
	{
		#region Methods

		/// <summary>
		/// Remove all units that are not attacking a player hero
		/// </summary>
		/// <param name="unitList">The units to filter</param>
		/// <returns>The filtered units</returns>
		public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
		{
			// Without a caster there is no team to compare against, so the list passes through
			// unchanged.
			BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
			if (caster == null)
			{
				return unitList;
			}

			IList<BaseUnit> filteredUnits = new List<BaseUnit>();
			foreach (BasePlayer player in Program.RootScene.Players)
			{
				if (player.Team == caster.Team)
				{
					// Only the first entry of each ally's short-term memory counts, and it is kept
					// only if it is a player.
					BasePlayer lastAttackingUnit = player.ShortTermMemory.ReflectFirstObject<BaseUnit>(0) as BasePlayer;
					// Attackers outside the incoming list are dropped, so this filter can only
					// narrow the list, never add to it.
					if (lastAttackingUnit != null && unitList.Contains(lastAttackingUnit))
					{
						// Two allies hit by the same player add that player twice, since nothing
						// removes duplicates here.
						filteredUnits.Add(lastAttackingUnit);
					}
				}
			}

			// If no matching attacker is found, the original list is returned rather than an empty
			// one, so the ability still has targets.
			if (filteredUnits.Count <= 0)
			{
				return unitList;
			}

			return filteredUnits;
		}

		#endregion
	}
}
