/*
 * Adds the ApplyTarget unit from the component properties to the base target list, and retries on
 * each Tick until that unit is set.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Components
{
  public class ApplyTargetComponent : BaseTargetComponent
  {
    private bool targetChecked;
    
    protected override void FillUnitList()
    {
      base.FillUnitList();
      
      targetChecked = false;
      // noTargetChecked stays true until an apply target has been found and added.
      noTargetChecked = true;
      AddTargetToUnitList();
    }
    
    public override void Tick()
    {
      if (!targetChecked)
        AddTargetToUnitList();
      
      base.Tick();
    }
    
    private void AddTargetToUnitList()
    {
      BaseUnit apply = ComponentProperties.GetUnit(ComponentUnitType.ApplyTarget);
      if (apply != null )
      {
        targetChecked = true;
        noTargetChecked = false;
        UnitList.Add(apply);
      }
    }
  }
}
