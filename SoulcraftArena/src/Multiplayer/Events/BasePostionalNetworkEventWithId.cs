/*
 * Extends the id-carrying network event with a world position and a flag telling whether a
 * distance check applies; subclasses set both through protected setters.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Trigger;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Datatypes;
    using Delta.Graphics.Input.Touch;

    /// <summary>
    /// Base class for network events with ids, which carry a position.
    /// </summary>
    public abstract class BasePostionalNetworkEventWithId : BaseNetworkWithIdEvent
    {
        public Vector EventPosition { get; protected set; }

        public bool ActivateDistanceCheck { get; protected set; }

        public BasePostionalNetworkEventWithId()
        {
            // Starts at Vector.Zero, so a subclass that never assigns a position keeps the origin.
            this.EventPosition = Vector.Zero;
        }
    }
}
