using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Messages
{
    /// <summary>
    /// Message when the reference is not resolveble 
    /// immediatly.
    /// This message resolves the reference by the
    /// given network id and assign it with the given method.
    /// </summary>
    public class AssignReferenceContainer<T> where T : INetworkObject
    {
        public int NetworkId { get; private set; }
        public AssignReferenceCallback<T> AssignCallback { get; private set; }

        public AssignReferenceContainer(int networkId, AssignReferenceCallback<T> assignCallback)
        {
            this.NetworkId = networkId;
            this.AssignCallback = assignCallback;
        }

        public void Execute()
        {
            // The lookup happens when Execute runs, not at construction, so the object with
            // NetworkId must be registered with the object manager by then.
            AssignCallback(MultiplayerSystem.Instance.ObjectManager.Get<T>(NetworkId));
        }
    }
}
