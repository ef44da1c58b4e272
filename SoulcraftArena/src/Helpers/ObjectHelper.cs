/*
 * Serialises network data by type name and rebuilds it via reflection, and writes lists of values
 * or of network object references. Each INetworkData value is prefixed with the name from
 * GetTypeName, which ReadFromStream passes to CreateInstance to build an empty instance before
 * that instance reads its own fields. Lists are written as an Int32 count followed by the items.
 * References are written as bare network ids, and reading hands them to the multiplayer object
 * manager with a callback instead of resolving them on the spot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Delta.Utilities.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Messages;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Helpers
{
    public static class ObjectHelper
    {
        public static string GetTypeName(object data)
        {
            return GetName(data.GetType());
        }

        public static string GetName(Type type)
        {
            // Yields "Namespace.TypeName,AssemblyName" without version or key, the string
            // WriteToStream puts on the wire.
            return type.FullName + "," + type.Assembly.GetName().Name;
        }

        public static T CreateInstance<T>(string typeName)
        {
            var objType = Type.GetType(Delta.Utilities.Helpers.TypeHelper.CorrectTypeName(typeName));
            // When the name resolves to no type, this logs a warning and returns default(T);
            // otherwise it defers to the Type overload.
            if (objType == null)
            {
                Log.Warning("CreateObject: Could not find type: " + typeName);
                return default(T);
            }

            return CreateInstance<T>(objType);
        }

        public static T CreateInstance<T>(Type type)
        {
            var obj = default(T);
            // The type must be assignable to T, so a name read from a stream cannot produce an
            // unrelated type.
            if (!typeof(T).IsAssignableFrom(type))
            {
                Log.Warning("CreateObject: Could not create type: " + type.Name);
                return obj;
            }

            try
            {
                // Activator needs a public parameterless constructor. Any exception during
                // creation is logged and yields default(T) instead of propagating.
                obj = (T)Activator.CreateInstance(type);
            }
            catch (Exception)
            {
                Log.Warning("CreateObject: Could not create type: " + type.Name);
            }
            return obj;
        }

        // helpers for DataVector
        public static void WriteToStream(BinaryWriter writer, ReadWriteMode mode, INetworkData networkData)
        {
            // The type name goes first because the reader needs it to choose which class to create
            // before the payload can be read.
            writer.Write(GetTypeName(networkData));
            networkData.WriteToStream(writer, ReadWriteMode.Full);
        }

        public static T ReadFromStream<T>(BinaryReader reader, ReadWriteMode mode) where T : INetworkData
        {
            var networkData = CreateInstance<INetworkData>(reader.ReadString());
            if (networkData != null)
            {
                networkData.ReadFromStream(reader, mode);

                // Throws InvalidCastException if the created type implements INetworkData but not
                // T.
                return (T)networkData;
            }

            return default(T);
        }

        public static void ListToStream<T>(BinaryWriter writer, ReadWriteMode mode, IList<T> dataList) where T : INetworkData
        {
            var length = dataList.Count;
            // The Int32 count comes first, and ListFromStream reads it back before the items.
            writer.Write(length);

            for (var i = 0; i < length; i++)
            {
                var networkData = (INetworkData)dataList[i];

                WriteToStream(writer, mode, networkData);
            }
        }

        /// <summary>
        /// Pairs with DataListFromStreamLong, while the int overload pairs with
        /// DataListFromStreamInt. Mixing them misreads the stream, since each long takes 8 bytes
        /// and each int 4.
        /// </summary>
        public static void DataListToStream(BinaryWriter writer, IList<long> dataList)
        {
            var length = dataList.Count;
            writer.Write(length);

            for (var i = 0; i < length; i++)
            {
                writer.Write(dataList[i]);
            }
        }

        public static void DataListToStream(BinaryWriter writer, IList<int> dataList)
        {
            var length = dataList.Count;
            writer.Write(length);

            for (var i = 0; i < length; i++)
            {
                writer.Write(dataList[i]);
            }
        }

        public static IList<T> ListFromStream<T>(BinaryReader reader, ReadWriteMode mode) where T : INetworkData
        {
            var length = reader.ReadInt32();

            IList<T> list = new List<T>();
            for (var i = 0; i < length; i++)
            {
                T obj = ReadFromStream<T>(reader, mode);
                // Items that could not be created are dropped, so the returned list can be shorter
                // than the written count.
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
            return list;
        }

        public static IList<long> DataListFromStreamLong(BinaryReader reader)
        {
            var length = reader.ReadInt32();

            IList<long> list = new List<long>();
            for (var i = 0; i < length; i++)
            {
                list.Add(reader.ReadInt64());
            }
            return list;
        }

        public static IList<int> DataListFromStreamInt(BinaryReader reader)
        {
            var length = reader.ReadInt32();

            IList<int> list = new List<int>();
            for (var i = 0; i < length; i++)
            {
                list.Add(reader.ReadInt32());
            }
            return list;
        }

        public static void ReferenceToStream<T>(BinaryWriter writer, ReadWriteMode mode, T networkObject) where T : INetworkObject
        {
            // Only the id is written, not the object's state. The object is registered with the
            // manager before its id is read.
            MultiplayerSystem.Instance.ObjectManager.Register(networkObject);

            writer.Write(networkObject.NetworkId);
        }

        public static void ReferenceFromStream<T>(BinaryReader reader, ReadWriteMode mode, AssignReferenceCallback<T> assignCallback) where T : INetworkObject
        {
            var networkId = reader.ReadInt32();

            // The id is not resolved here; the manager receives the id together with the callback
            // that assigns the reference.
            MultiplayerSystem.Instance.ObjectManager.AddAssignReferenceCallback<T>(new AssignReferenceContainer<T>(networkId, assignCallback));
        }

        public static void ReferenceListToStream<T>(BinaryWriter writer, ReadWriteMode mode, IList<T> objectList) where T : INetworkObject
        {
            var length = objectList.Count;
            writer.Write(length);

            for (var i = 0; i < length; i++)
            {
                var networkObject = (INetworkObject)objectList[i];
                ReferenceToStream(writer, mode, networkObject);
            }
        }

        public static void ReferenceListFromStream<T>(BinaryReader reader, ReadWriteMode mode, AssignReferenceListCallback<T> assignCallback) where T : INetworkObject
        {
            var length = reader.ReadInt32();

            IList<int> networkIdList = new List<int>();
            for (var i = 0; i < length; i++)
            {
                networkIdList.Add(reader.ReadInt32());
            }

            // All ids are read first and queued in one container, so a single callback covers the
            // whole list.
            MultiplayerSystem.Instance.ObjectManager.AddAssignReferenceListCallback<T>(new AssignReferenceListContainer<T>(networkIdList, assignCallback));
        }
    }
}
