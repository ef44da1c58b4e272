namespace SoulcraftArena.Components
{
    /// <summary>Container component. Almost same as the local and remote component except that the inner components are NOT handled by the server.</summary>
    public class LocalComponent : ContainerComponent
    {
        /// <summary>Gets the server synchronization mode.</summary>
        /// <remarks>The server doesn't need the activation of this component.</remarks><value>The server synchronization mode.</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        { get { return ServerSynchronizationMode.HandleByClient; } }

        /// <summary>Initializes a new instance of the <see cref="LocalComponent" /> class.</summary>
        public LocalComponent()
        {
            // Child components are always handled, but HandleByClient keeps this container and its
            // children on the client only.
            this.ForceHandleChildComponents = true;
        }
    }
}
