/*
 * Holds the shop catalog in memory as two Id-keyed tables, one of products and one of native price
 * packages. Lookups by an unknown Id log a warning and return null, so callers must check the
 * result. The binary form writes a count followed by each product, then a count followed by each
 * package, and ReadFromStream replaces both tables from that layout.
 */
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using System.IO;

namespace SoulcraftArena.Billing.Shop
{
    public class ProductManager
    {
        private Dictionary<int, Product> products;
        private Dictionary<int, NativePricePackage> nativePrices;

        public ProductManager()
        {
            this.products = new Dictionary<int, Product>();
            this.nativePrices = new Dictionary<int, NativePricePackage>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if another product already has this Id;
        /// AddNativePrice behaves the same way.
        /// </summary>
        public void AddProduct(Product product)
        {
            this.products.Add(product.Id, product);
        }

        public Product GetProduct(int productId)
        {
            Product product = null;

            if (products.TryGetValue(productId, out product))
                return product;
            else
                Log.Warning("You tried to get a product with a wrong productId: "+productId);

            return null;
        }

        /// <summary>
        /// Returns the live value collection, not a copy, so adding a product while enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerable<Product> GetProducts()
        {
            return products.Values;
        }

        /// <summary>
        /// Builds a filtered list and returns it read-only, in the dictionary's enumeration order.
        /// </summary>
        public IEnumerable<Product> GetProducts(PurchaseType type)
        {
            List<Product> prods = new List<Product>();

            foreach (Product product in products.Values)
            {
                if (product != null && product.PurchaseType == type)
                    prods.Add(product);
            }

            return prods.AsReadOnly();
        }

        public void AddNativePrice(NativePricePackage nativePricePackage)
        {
            this.nativePrices.Add(nativePricePackage.Id, nativePricePackage);
        }

        public NativePricePackage GetNativePricePackage(int nativePackageId)
        {
            NativePricePackage package = null;

            if (nativePrices.TryGetValue(nativePackageId, out package))
                return package;
            else
                Log.Warning("You tried to get a package with a wrong PackageId: " + nativePackageId);

            return null;
        }

        /// <summary>
        /// The string is first parsed from the "packN" form, so "pack3" finds Id 3, while an
        /// unparsable string becomes -1 and is looked up as such.
        /// </summary>
        public NativePricePackage GetNativePricePackage(string nativePackageId)
        {
            int id = NativePricePackage.ParsePackageId(nativePackageId);
            NativePricePackage package = null;

            if (nativePrices.TryGetValue(id, out package))
                return package;
            else
                Log.Warning("You tried to get a package with a wrong PackageId: " + nativePackageId);

            return null;
        }

        public IEnumerable<NativePricePackage> GetNativePrices()
        {
            return nativePrices.Values;
        }

        /// <summary>
        /// salePercent is only handed on to each package's WriteToStream.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, double salePercent)
        {
            writer.Write(products.Count);
            foreach (Product prod in products.Values)
            {
                prod.WriteToStream(writer);
            }

            writer.Write(nativePrices.Count);
            foreach (NativePricePackage package in nativePrices.Values)
            {
                package.WriteToStream(writer,salePercent);
            }
        }

        /// <summary>
        /// Products are cleared before reading and packages only after all products are read; a
        /// duplicate Id in the stream throws midway and leaves the tables partly filled.
        /// </summary>
        public void ReadFromStream(BinaryReader reader)
        {
            products.Clear();
            
            int count = reader.ReadInt32();
            for(int i=0; i<count; i++)
            {
                Product newProd = new Product();
                newProd.ReadFromStream(reader);
                products.Add(newProd.Id, newProd);
            }

            nativePrices.Clear();
            
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                NativePricePackage newPack = new NativePricePackage();
                newPack.ReadFromStream(reader);
                nativePrices.Add(newPack.Id, newPack);
            }
        }
    }
}
