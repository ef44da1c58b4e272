/*
 * Describes one priced store package keyed by an int Id, whose store string is "pack" followed by
 * the Id. Setting DollarPrice also rebuilds LocalizedPrice, and the binary form stores Id, price
 * and affected product id in that order; ParsePackageId maps a store string back to the Id.
 */
using System;
using System.IO;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Billing.Shop
{
    public class NativePricePackage
    {
        private double dollarPrice;

        public int Id { get; private set; }

        public string PackageId
        {
            get
            {
                return "pack" + Id;
            }
        }

        public double DollarPrice
        {
            get
            {
                return dollarPrice;
            }
            set
            {
                dollarPrice = value;
                // Formatting follows the current culture's decimal separator: 4.99 gives "4.99 $",
                // 5.0 gives "5 $" and 2.999 rounds to "3 $".
                LocalizedPrice = dollarPrice.ToString("0.##") + " $";
            }
        }

        public string LocalizedPrice { get; set; }

        /// <summary>
        /// The product id that gets affected by a sale
        /// </summary>
        public int ProductIdAffectedBySale { get; private set; }

        public NativePricePackage() { }

        public NativePricePackage(int id, double dollarPrice, int productIdAffectedBySale)
        {
            Id = id;
            DollarPrice = dollarPrice;
            ProductIdAffectedBySale = productIdAffectedBySale;
        }

        public void WriteToStream(BinaryWriter writer, double salePercent)
        {
            writer.Write(Id);
            writer.Write(DollarPrice);
            writer.Write(ProductIdAffectedBySale);
        }

        public void ReadFromStream(BinaryReader reader)
        {
            Id = reader.ReadInt32();
            // Reading through the DollarPrice setter refreshes LocalizedPrice as well.
            DollarPrice = reader.ReadDouble();
            ProductIdAffectedBySale = reader.ReadInt32();
        }
        
        /// <summary>
        /// "pack12" gives 12; "pack", "pack3x" or any string not starting with "pack" gives -1, and
        /// "pack-3" parses to -3.
        /// </summary>
        public static int ParsePackageId(string packageId)
        {
            if (packageId.StartsWith("pack") && packageId.Length > 4)
            {
                string packStr = packageId.Substring(4);
                int val = -1;
                if (int.TryParse(packStr, out val))
                {
                    return val;
                }
            }
            return -1;
        }        
    }
}
