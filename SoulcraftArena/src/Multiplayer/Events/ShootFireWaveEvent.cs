/*
 * Triggers a fire wave on clients. Only the wave's network id and a Damage value travel. Damage is
 * written after the base id list, and ReadFromStream reads it back in that same order. The client
 * looks up the wave by id and fires it with the received damage.
 */
using System.IO;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Environment.LifeTimeEntities;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    internal class ShootFireWaveEvent : BaseNetworkWithIdEvent
    {
        private FireWaveEntity fireWave;
        private Damage damage;

        public ShootFireWaveEvent()
            : this(null, new Damage())
        {
        }

        public ShootFireWaveEvent(FireWaveEntity fireWave, Damage damage)
        {
            this.fireWave = fireWave;
            this.damage = damage;
            if (fireWave != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(fireWave);
                NetworkIdList.Add(fireWave.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                // The wave must already be known on the client; otherwise the event does nothing.
                fireWave = MultiplayerSystem.Instance.ObjectManager.Get<FireWaveEntity>(NetworkIdList[0]);
                if (fireWave != null)
                    fireWave.Fire(damage, true);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // This must come after base.WriteToStream, because ReadFromStream reads the base data
            // first.
            ObjectHelper.WriteToStream(writer, mode, damage);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            damage = ObjectHelper.ReadFromStream<Damage>(reader, mode);
        }
    }
}
