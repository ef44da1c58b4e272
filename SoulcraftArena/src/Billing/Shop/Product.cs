/*
 * Describes one shop product: its native price package id, gold price, purchase type and data,
 * vote count and an optional PurchaseBundle, with a binary form that ReadFromStream reverses field
 * for field.
 */
using System.IO;

namespace SoulcraftArena.Billing.Shop
{
    public class Product
    {
        public int Id { get; private set; }
        public int NativePriceId { get; private set; }
        public int GoldPrice { get; private set; }
        public PurchaseType PurchaseType { get; private set; }
        public int PurchaseData { get; private set; }
        /// <summary>
        /// Unlike the other properties it can be replaced from outside after construction.
        /// </summary>
        public PurchaseBundle PurchaseBundle { get; set; }

        public int Votes { get; private set; }

        /// <summary>
        /// Starts as Equipment with no bundle, the state ReadFromStream then overwrites.
        /// </summary>
        public Product()
        {
            PurchaseType = PurchaseType.Equipment;
            PurchaseBundle = null;
        }

        public Product(int id, int nativePriceId, int goldPrice, PurchaseType purchaseType, int purchaseData, PurchaseBundle purchaseBundle, int votes)
        {
            Id = id;
            NativePriceId = nativePriceId;
            GoldPrice = goldPrice;
            PurchaseType = purchaseType;
            PurchaseData = purchaseData;
            PurchaseBundle = purchaseBundle;
            Votes = votes;
        }

        public void WriteToStream(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(NativePriceId);
            writer.Write(GoldPrice);
            // The enum is stored as a four-byte int, so reading maps it back by numeric value.
            writer.Write((int)PurchaseType);
            writer.Write(PurchaseData);
            writer.Write(Votes);
            // The presence flag tells the reader whether bundle bytes follow.
            writer.Write(PurchaseBundle != null);
            if (PurchaseBundle != null)
                PurchaseBundle.WriteToStream(writer);
        }

        public void ReadFromStream(BinaryReader reader)
        {
            Id = reader.ReadInt32();
            NativePriceId = reader.ReadInt32();
            GoldPrice = reader.ReadInt32();
            PurchaseType = (PurchaseType)reader.ReadInt32();
            PurchaseData = reader.ReadInt32();
            Votes = reader.ReadInt32();
            // Reset first so a reused Product does not keep an old bundle when the flag is false.
            PurchaseBundle = null;
            if (reader.ReadBoolean())
            {
                PurchaseBundle = new PurchaseBundle();
                PurchaseBundle.ReadFromStream(reader);
            }
        }
    }
}
