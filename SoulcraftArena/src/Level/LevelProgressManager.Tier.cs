using System.Globalization;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level
{
    partial class LevelProgressManager
    {
        /// <summary>
        /// Eine Stufe in einem spezifischen Level.
        /// </summary>
        private class Tier : IXmlSavable
        {
            /// <summary>
            /// Der Keyword für die eine Stufe.
            /// </summary>
            public const string TierFileKeyword = "TierFile";
            /// <summary>
            /// Der Keyword für die eine Stufe.
            /// </summary>
            public const string TierKeyword = "Tier";

            /// <summary>
            /// Der Keyword für eine ID.
            /// </summary>
            private const string IdProperty = "Id";


            /// <summary>
            /// Gibt die Stufen-ID zurück.
            /// </summary>
            public int Id
            {
                get;
                set;
            }

    
            /// <summary>
            /// Erstellt eine leere Stufe.
            /// </summary>
            public Tier()
                : this(-1)
            {
            }

            /// <summary>
            /// Erstellt eine Stufe mit dem angegebenen Stufe.id.
            /// </summary>
            /// <param name="tierId">Die Stufe-ID.</param>
            public Tier(int tierId)
	        {
                // The parameterless constructor uses -1 until LoadFromXml reads the stored id.
                Id = tierId;
	        }


            #region Xml-Save & Load


            /// <summary>
            /// Dieser Identifier wird nicht genutzt.
            /// </summary>
            public void SetIdentifier(int identifier)
            {
            }

            /// <summary>
            /// Dieser Identifier wird nicht genutzt.
            /// </summary>
            public int GetIdentifier(bool tellIfIdentifierNeeded)
            {
                return -1;
            }


            /// <summary>
            /// Saves the tier to xml.
            /// </summary>
            /// <param name="parentNode">The xml node where the information should be saved.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
            {
                XmlNode node = info.SaveToXml(parentNode, TierKeyword, this);

                //Speichert den Spielstand.
                if (info.Mode == LoadSaveMode.Save)
                {
                    node.AddAttribute(IdProperty, Id.ToString(CultureInfo.InvariantCulture.NumberFormat));
                }
                
                return node;
            }

            /// <summary>
            /// Loads the tier from xml.
            /// </summary>
            /// <param name="node">The xml node which has the tier.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public void LoadFromXml(XmlNode node, XmlInfo info)
            {
                Id = int.Parse(node.GetAttribute(IdProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            #endregion
        }
    }
}
