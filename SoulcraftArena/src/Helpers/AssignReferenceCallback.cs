/*
 * Callback delegates that hand back INetworkObject instances. The first takes one object and the
 * second takes a list.
 */
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Helpers
{
    public delegate void AssignReferenceCallback<T>( T networkObject ) where T : INetworkObject;

    public delegate void AssignReferenceListCallback<T>( System.Collections.Generic.IList<T> networkObjectList ) where T : INetworkObject;
} // namespace SoulcraftArena.Helpers
