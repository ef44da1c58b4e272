/*
 * Targets every active, living unit in the caster's level, with no range limit and no sorting; the
 * caster itself is included. The server handles synchronization. When a collected unit is a player
 * with an AlternativePlayer, that alternative is added just before the player, without its own
 * active or dead check.
 */
namespace SoulcraftArena.Components
{
    using SoulcraftArena.Entities;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;

    public class GlobalTargetComponent : BaseTargetComponent
    {
        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get { return ServerSynchronizationMode.HandleByServer; }
        }

        public GlobalTargetComponent()
        {
        }

        #region BaseComponent memebers
        protected override void FillUnitList()
        {
            base.FillUnitList();

            BaseUnit source = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            // Without a caster or a level there is nothing to search, so the list keeps only what
            // the base filled.
            if (source == null || source.ParentLevel == null) return;

            source.ParentLevel.ForEachEntity((entity) =>
            {
                BaseUnit unit = entity as BaseUnit;

                if (unit != null && unit.IsActive && !unit.IsDead)
                {
                    BasePlayer player = unit as BasePlayer;
                    if (player != null && player.AlternativePlayer != null)
                    {
                        UnitList.Add(player.AlternativePlayer);
                    }
                    this.UnitList.Add(unit);
                }

                // The callback returns true for every entity, including units it skips.
                return true;
            });
        }
        #endregion
    }
}
