namespace SoulcraftArena.Components
{
    /// <summary>Container component. Almost same as the local component except that the inner components are handled by the server too.</summary>
    public class LocalAndRemoteComponent : ContainerComponent
    {
        /// <summary>Gets the server synchronization mode.</summary>
        /// <remarks>The server needs the activation of this component.</remarks><value>The server synchronization mode.</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        { get { return ServerSynchronizationMode.ConsiderEverytime; } }

        /// <summary>Initializes a new instance of the <see cref="LocalAndRemoteComponent" /> class.</summary>
        public LocalAndRemoteComponent()
        {
            // Child components are always handled, and ConsiderEverytime makes the server process
            // them as well.
            this.ForceHandleChildComponents = true;
        }
    }
}
