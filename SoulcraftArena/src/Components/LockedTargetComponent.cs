namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.AttributeModifiers;
    using SoulcraftArena.Entities.Units;

    /// <summary>Target component that additionally filters its targets by distance, using the $ActivationMargin value and the $MarginFactor factor.</summary>
    public class LockedTargetComponent : ComponentTargetComponent
    {
        /// <summary>
        /// The same filter instance is reused so that the Contains check in FillUnitList can
        /// recognise it.
        /// </summary>
        private DistanceFactorFilter distanceFactorFilter;

        /// <summary>Initializes a new instance of the <see cref="LockedTargetComponent" /> class.</summary>
        public LockedTargetComponent()
        {
            this.distanceFactorFilter = new DistanceFactorFilter();
            this.distanceFactorFilter.CheckType = CheckType.LessOrEqualsThan;
            // The distance and factor are looked up by these parameter names at run time, so the
            // skill data must define them.
            this.distanceFactorFilter.Value.Name = "$ActivationMargin";
            this.distanceFactorFilter.Factor.Name = "$MarginFactor";
        }

        /// <summary>Fills the unit list.</summary>
        protected override void FillUnitList()
        {
            base.FillUnitList();

            // FillUnitList can run more than once, and this check keeps the filter from being
            // added twice.
            if (!this.FilterList.Contains(this.distanceFactorFilter))
            {
                // The filter is inserted at the front so the distance check runs before any
                // configured filters.
                this.FilterList.Insert(0, this.distanceFactorFilter);
            }
        }
    }
}
