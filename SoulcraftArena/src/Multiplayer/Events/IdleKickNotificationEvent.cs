namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// The idle kick notification event.
    /// </summary>
    public class IdleKickNotificationEvent : BaseNetworkEvent
    {
        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Only a client marks its root scene as idle-kicked.
            if (MultiplayerSystem.IsClient)
            {
                Program.RootScene.HasBeenIdleKicked = true;
            }
        }
    }
}
