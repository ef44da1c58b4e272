namespace SoulcraftArena.Multiplayer.Events
{
    using Entities.Units;

    /// <summary>
    /// The remove unit event.
    /// </summary>
    public class RemoveUnitEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUnitEvent" /> class.
        /// </summary>
        public RemoveUnitEvent()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUnitEvent"/> class.
        /// </summary>
        /// <param name="removedUnit">
        /// The removed unit.
        /// </param>
        public RemoveUnitEvent(BaseUnit removedUnit)
        {
            if (removedUnit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(removedUnit);
                this.NetworkIdList.Add(removedUnit.NetworkId);
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Only clients remove the unit; the id list is the whole payload.
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            BaseUnit player = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(this.NetworkIdList[0]);
            if (player != null)
            {
                // remove from scene graph    
                player.SkillSystem.Teardown();
                // The unit is taken out of the level, and its object manager entry is removed
                // last, so later events with this id resolve to null.
                Program.RootScene.Level.Remove(player);

                MultiplayerSystem.Instance.ObjectManager.RemoveObject(player.NetworkId);
            }
        }
    }
}
