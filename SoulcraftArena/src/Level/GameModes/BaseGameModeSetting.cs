/*
 * Abstract base for a single game-mode setting saved to and loaded from XML. Subclasses implement
 * both directions, while the identifier methods ignore their input and always report -1.
 */
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level.GameModes
{
    public abstract class BaseGameModeSetting : IXmlSavable
    {
        #region IXmlSavable Members

        public abstract XmlNode SaveToXml(XmlNode parentNode, XmlInfo info);

        public abstract void LoadFromXml(XmlNode node, XmlInfo info);

        #endregion

        public void SetIdentifier(int identifier)
        {
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }
    }
}
