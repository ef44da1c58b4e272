/*
 * Sets a unit's TargetUnit on clients. The sender puts the source unit's network id first in
 * NetworkIdList and the target's second. A null target adds no second id, and the client then sets
 * the source's target to null.
 */
#region Using Directives


using SoulcraftArena.Entities.Units;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class SetTargetUnitEvent : BaseNetworkWithIdEvent
    {
        BaseUnit sourceUnit;
        BaseUnit targetUnit;

        public SetTargetUnitEvent()
            : this(null, null)
        {
        }

        public SetTargetUnitEvent(BaseUnit sourceUnit, BaseUnit targetUnit)
        {
            this.targetUnit = targetUnit;
            this.sourceUnit = sourceUnit;

            // The source is added first because Execute reads the source from index 0 and the
            // target from index 1.
            if (sourceUnit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(sourceUnit);
                NetworkIdList.Add(sourceUnit.NetworkId);
            }

            if (targetUnit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(targetUnit);
                NetworkIdList.Add(targetUnit.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                BaseUnit source = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);
                // With a single id the target is null, which clears the source's TargetUnit.
                BaseUnit target = NetworkIdList.Count > 1 ? MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[1]) : null;

                if (source != null)
                {
                    source.TargetUnit = target;
                }
            }
        }
    }
}
