/*
 * Keeps an ordered list of receipt strings in memory and persists it as Receipts.xml in the base
 * directory. Save builds a root named ReceiptsFile whose Receipts child holds a ReceiptsList of
 * wrapped strings, and Load expects that same Receipts child under the loaded root. Load appends
 * to the current list rather than replacing it, so loading twice into one instance repeats
 * entries. The class reports no identifier, acting as one shared instance for the XML helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArena.Engine;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Billing.Metro
{
    public class Receipts : IXmlSavable
    {
        // Version number for receipt format. If new features are added, this value might be increased.
        public const int XmlVersion = 1;

        public const string ReceiptsFileKeyword = "ReceiptsFile";
        public const string ReceiptsKeyword = "Receipts";
        public const string ReceiptsListKeyword = "ReceiptsList";

        #region Fields

        private const string DefaultFilePath = "Receipts.xml";
        /// <summary>
        /// Allows duplicates and keeps insertion order; Remove drops only the first equal entry and
        /// does nothing when none matches.
        /// </summary>
        private List<string> receiptList;

        #endregion Fields

        #region Constructors

        public Receipts()
        {
            receiptList = new List<string>();
        }

        #endregion Constructors
        
        #region Get- Functions

        public void Add(string receipt)
        {
            receiptList.Add(receipt);
        }

        public void Remove(string receipt)
        {
            receiptList.Remove(receipt);
        }

        public string[] GetReceiptStrings()
        {
            // Returns a new array in list order, so changing it leaves the stored receipts
            // untouched; an empty list gives an empty array.
            string[] receipts = new string[receiptList.Count];
            int ctr = 0;

            foreach (string receipt in receiptList)
            {
                receipts[ctr++] = receipt;
            }

            return receipts;
        }

        #endregion Get- Functions

        #region I/O

        public void Load()
        {
            string file = Path.Combine(DirectoryHelper.GetBaseDirectory(), DefaultFilePath);
            // A missing file, a root that fails to load or a root without a Receipts child all
            // leave the list unchanged without any message.
            if (FileHelper.Exists(file))
            {
                XmlNode node = XmlNode.LoadFile(file);
                if (node != null)
                {
                    XmlInfo info = new XmlInfo(node);
                    XmlNode settingNode = node.GetChild(ReceiptsKeyword, false);
                    if (settingNode != null)
                    {
                        this.LoadFromXml(settingNode, info);
                        info.LoadSaveFinished();
                    }
                }
            }
        }

        public void Save()
        {
            string file = Path.Combine(DirectoryHelper.GetBaseDirectory(), DefaultFilePath);
            Save(file);
        }

        public void Save(string filename)
        {
            XmlNode node = new XmlNode(ReceiptsFileKeyword, true);
            XmlInfo info = new XmlInfo(node, XmlVersion, LoadSaveMode.Save);

            // LoadSaveFinished is called after the tree is filled and before it is written out.
            this.SaveToXml(node, info);
            info.LoadSaveFinished();

            node.Save(filename, false, false);
        }

        public void SetIdentifier(int identifier)
        {
            // Since this is a singleton class, identifier is not affected.
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1; // Always return -1 since only a singleton is used which doesn't have an identifier.
        }

        #endregion I/O

        #region IXmlSavable

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml<Receipts>(parentNode, ReceiptsKeyword, this);
            // Strings go through StringWrapper so they can be written with the generic list
            // helper.
            IList<StringWrapper> wrappers = new List<StringWrapper>();
            foreach (string receipt in receiptList)
            {
                wrappers.Add(new StringWrapper(receipt));
            }
            info.ListToXml(node, ReceiptsListKeyword, wrappers);
            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            IList<StringWrapper> receipts = info.ListFromXml<StringWrapper>(node, ReceiptsListKeyword);
            foreach(StringWrapper receipt in receipts)
            {
                // Empty entries are dropped on load, so a saved "" never comes back.
                if (!receipt.Value.Equals(""))
                {
                    receiptList.Add(receipt.Value);
                }
            }
        }
        #endregion IXmlSavable
    }
}
