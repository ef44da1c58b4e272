/*
 * Server-side variant of TeleportApply. On the server it teleports and orients the unit exactly as
 * the base class does, then queues a TeleportEvent carrying the same position and direction for
 * sending. In any other mode Apply does nothing.
 */
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;

namespace SoulcraftArena.Components
{
    public class TeleportServerApply : TeleportApply
    {
        public override void Apply(BaseUnit unit)
        {
            if(MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
            {
                Vector position = GetTargetPosition(unit);
                Vector direction = GetTargetDirection(unit);

                unit.Teleport(GetTargetPosition(unit), true);
                unit.Direction = GetTargetDirection(unit);

                MultiplayerSystem.Instance.EventManager.AddSendEvent(new TeleportEvent(unit, position, direction));
            }
        }
    }
}
