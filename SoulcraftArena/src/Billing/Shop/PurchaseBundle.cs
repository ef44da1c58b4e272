/*
 * Holds what a bundle grants: counts of free heroes, titans and item packs, two pack flags and a
 * list of equipment ints. The binary form writes the scalar fields in declaration order and ends
 * with a count-prefixed equipment list that ReadFromStream reads back in the same order.
 */
using System.Collections.Generic;
using System.IO;

namespace SoulcraftArena.Billing.Shop
{
    public class PurchaseBundle
    {
        public int Id { get; private set; }
        public int FreeHeroes { get; private set; }
        public int FreeTitans { get; private set; }
        public int FreeItemPacks { get; private set; }
        public bool SupporterPack { get; private set; }
        public bool EternityPack { get; private set; }
        public List<int> Equipment;

        public PurchaseBundle() 
        {
            Equipment = new List<int>();
        }

        public PurchaseBundle(int id, int freeHeroes, int freeTitans, int freeItemPacks, bool supporterPack, bool eternityPack, List<int> equipment)
        {
            this.Id = id;
            this.FreeHeroes = freeHeroes;
            this.FreeTitans = freeTitans;
            this.FreeItemPacks = freeItemPacks;
            this.SupporterPack = supporterPack;
            this.EternityPack = eternityPack;
            // Stores the caller's list reference, so later changes to that list show up in this
            // bundle.
            Equipment = equipment;
        }

        public void WriteToStream(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(FreeHeroes);
            writer.Write(FreeTitans);
            writer.Write(FreeItemPacks);
            writer.Write(SupporterPack);
            writer.Write(EternityPack);
            // Example: Equipment [10, 20] is written as 2, 10, 20 after the flags.
            writer.Write(Equipment.Count);
            foreach (int equip in Equipment)
            {
                writer.Write(equip);
            }
        }

        public void ReadFromStream(BinaryReader reader)
        {
            Id = reader.ReadInt32();
            FreeHeroes = reader.ReadInt32();
            FreeTitans = reader.ReadInt32();
            FreeItemPacks = reader.ReadInt32();
            SupporterPack = reader.ReadBoolean();
            EternityPack = reader.ReadBoolean();
            // Cleared first so a reused bundle ends up with only the equipment read from the
            // stream.
            Equipment.Clear();

            int count = reader.ReadInt32();
            for(int i=0; i<count; i++)
            {
                Equipment.Add(reader.ReadInt32());
            }
        }
    }
}
