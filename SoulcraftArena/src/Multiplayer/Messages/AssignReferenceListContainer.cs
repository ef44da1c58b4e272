using System.Collections.Generic;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Messages
{

    /// <summary>
    /// Message when the reference is not resolveble 
    /// immediatly.
    /// This message resolves the references by the
    /// given network ids and assign them with the given method.
    /// </summary>
    public class AssignReferenceListContainer<T> where T : INetworkObject
    {
        public IList<int> NetworkIdList { get; private set; }
        public AssignReferenceListCallback<T> AssignCallback { get; private set; }

        public AssignReferenceListContainer(IList<int> networkIdList, AssignReferenceListCallback<T> assignCallback)
        {
            this.NetworkIdList = networkIdList;
            this.AssignCallback = assignCallback;
        }

        public void Execute()
        {
            // The resulting list keeps the order of NetworkIdList, with one entry per id,
            // duplicates included. An empty id list still calls the callback, with an empty list.
            IList<T> uninitRefList = new List<T>();
            foreach (int id in NetworkIdList)
            {
                uninitRefList.Add(MultiplayerSystem.Instance.ObjectManager.Get<T>(id));
            }
            AssignCallback(uninitRefList);
        }
    }
}
