namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// A component which always gets executed by server
    /// </summary>
    public class RemoteComponent : ContainerComponent
    {
        /// <summary>
        /// Gets which server synchronization mode should be used
        /// </summary>
        /// <value>The server synchronization mode</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get
            {
                // This component is always handled by the server, whatever its children would
                // choose.
                return ServerSynchronizationMode.HandleByServer;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteComponent"/> class.
        /// </summary>
        public RemoteComponent()
        {
            // Forces child components to be handled together with this container instead of
            // separately.
            this.ForceHandleChildComponents = true;
        }
    }
}
