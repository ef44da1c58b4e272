/*
 * Fires a laser on clients. It sends only the laser entity's network id and a z rotation. The
 * rotation is appended after the base id data and read back in the same position. On the client,
 * the laser is looked up by id and fired at that rotation.
 */
using System.IO;
using SoulcraftArena.Entities.Environment.LifeTimeEntities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class ShootLaserEvent : BaseNetworkWithIdEvent
    {
        private LaserEntity laserEntity = null;
        private float zRotation = 0;

        public ShootLaserEvent()
            : this(null, 0f)
        {
        }

        public ShootLaserEvent(LaserEntity laserEntity, float zRotation)
        {
            this.laserEntity = laserEntity;
            this.zRotation = zRotation;
            if (laserEntity != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(laserEntity);
                NetworkIdList.Add(laserEntity.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                // An unknown id yields null, and the laser is not fired.
                laserEntity = MultiplayerSystem.Instance.ObjectManager.Get<LaserEntity>(NetworkIdList[0]);
                if (laserEntity != null)
                    laserEntity.FireLaser(zRotation, true);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The float follows the base data, so both sides must keep this order.
            writer.Write(zRotation);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            zRotation = reader.ReadSingle();
        }
    }
}
