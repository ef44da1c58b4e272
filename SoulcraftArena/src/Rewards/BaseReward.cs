/*
 * Holds one reward's id, type, level, value and claimed flag, and moves it through a binary stream
 * in a fixed layout. WriteToStream and ReadFromStream must keep the same field order: id, type as
 * one byte, value, then level. IsClaimed is not part of that layout, so a reader always keeps its
 * own claimed flag.
 */
using System.IO;
using Delta.Graphics.Renderer.Text;
using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;
using Math = System.Math;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Rewards
{
    public class BaseReward : INetworkData
    {
        public int RewardId;
        public RewardTypes RewardType;
        public int RewardLevel;
        public int RewardValue;
        public bool IsClaimed;

        public BaseReward()
        {
            RewardId = -1;
            RewardValue = -1;
            RewardLevel = 0;
            IsClaimed = false;
        }

        public void ClaimReward()
        {

        }

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            writer.Write(RewardId);
            // The type goes out as a single byte, so the underlying RewardTypes value must fit in
            // 0 to 255 to come back unchanged.
            writer.Write((byte)RewardType);
            writer.Write(RewardValue);
            writer.Write(RewardLevel);
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            RewardId = reader.ReadInt32();
            RewardType = (RewardTypes)reader.ReadByte();
            RewardValue = reader.ReadInt32();
            RewardLevel = reader.ReadInt32();
        }
    }
}
