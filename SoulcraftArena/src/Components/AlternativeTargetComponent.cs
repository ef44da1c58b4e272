/*
 * Extends the base target list with the caster's alternative player when the caster is a player
 * that has one.
 */
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Components
{
  public class AlternativeTargetComponent : BaseTargetComponent
  {
    protected override void FillUnitList()
    {
      base.FillUnitList();
      
      BasePlayer player = ComponentProperties.GetUnit(ComponentUnitType.Caster) as BasePlayer;
      
      if (player != null && player.AlternativePlayer != null)
        UnitList.Add(player.AlternativePlayer);
    }
  }
}
