/*
 * Keeps the units that are doing something: moving, or holding a skill whose main action still has
 * remaining duration.
 */
using System.Collections.Generic;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Components
{
  public class AnyActionFilter : BaseFilter
  {
    public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
    {
      IList<BaseUnit> returnList = new List<BaseUnit>();
      foreach (BaseUnit unit in unitList)
      {
        // test movement
        if (unit.MovementData != ControllerData.Zero)
        {
          // A moving unit is added without looking at its skills.
          returnList.Add(unit);
          continue;
        }
        
        // test active skills
        unit.SkillSystem.ForEachSkill(delegate(ActiveSkill skill) {
          // Common, OnDeath and All slot skills never count as action here; for any other skill a
          // remaining duration above zero adds the unit.
          if (skill.Type == SkillSlotType.Common || 
              skill.Type == SkillSlotType.OnDeath || 
              skill.Type == SkillSlotType.All)
            return true;
          
          if (skill.MainSkillActionContainer.RemainingState.RemainingDuration > 0)
          {
            returnList.Add(unit);
            return false;
          }
          return true;
        });
      }
      return returnList;
    }
  }
}
