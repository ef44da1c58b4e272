namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Runs a list of components if the skill is still channeled
    /// </summary>
    public class ReleaseComponent : BaseListStructureComponent
    {
        /// <summary>
        /// Activates the skilling
        /// </summary>
        public override void Activate()
        {
            // Registering this instance on the current skill lets the skill run the list later
            // through Run; activation itself executes nothing.
            ActiveSkill skill = this.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);

            // Without a current skill the component is silently never registered, so Run is never
            // triggered for it.
            if (skill != null)
            {
                skill.CurrentReleaseComponent = this;
            }
        }

        /// <summary>
        /// Ticks the skilling
        /// </summary>
        public override void Tick()
        {
            
        }

        /// <summary>
        /// Runs the components
        /// </summary>
        public void Run()
        {
            foreach (BaseComponent component in this.ComponentList)
            {
                // Each child gets this component's properties just before activation so it sees
                // the context at release time rather than any stale one.
                component.ComponentProperties = this.ComponentProperties;
                component.Activate();
            }
        }

        
    }
}
