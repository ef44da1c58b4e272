/*
 * Holds camera tuning values and a default hero view radius in a single lazily created instance
 * loaded from an XML content entry. The first read of Instance builds the object through the
 * private constructor, reads the SoulcraftSettings child node into it with LoadFromXml and then
 * finishes the XmlInfo. SaveToXml writes the same six attributes back, and SaveToFile places them
 * under a GlobalSettings root and saves that to a path. Floats are written and parsed with the
 * invariant culture, so the XML text does not depend on the device locale.
 */
using System;
using System.Globalization;
using Delta.ContentSystem.Xml;
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena
{
    public class SoulcraftSettings
    {
        /// <summary>
        /// Version number passed to XmlInfo only when saving.
        /// </summary>
        const int XmlVersion = 1;
        const string SoulcraftSettingsKeyword = "SoulcraftSettings";
        const string BaseCameraOffsetProperty = "BaseCameraOffset";
        const string BaseCameraTargetOffsetProperty = "BaseCameraTargetOffset";
        const string FieldOfViewProperty = "FieldOfView";
        const string OverviewCamHorizontalDeltaProperty = "OverviewCamHorizontalDelta";
        const string OverviewCamVerticalDeltaProperty = "OverviewCamVerticalDelta";
        const string HeroDefaultViewRadiusProperty = "HeroDefaultViewRadius";


        #region Static properties & Methods
        /// <summary>
        /// Created on the first access of Instance and then kept; no code here clears it.
        /// </summary>
        private static SoulcraftSettings instance;

        /// <summary>
        /// LoadFromXml sets these to 1.0, 1.0 and 11.5 when their attribute is missing or empty.
        /// </summary>
        public float OverviewCamVerticalDelta;
        public float OverviewCamHorizontalDelta;
        public float HeroDefaultViewRadius;

        public static string DataDirectory => DirectoryHelper.GetBaseDataDirectory();


        /// <summary>
        /// Browsable(false) hides this from property grids, while the camera properties below are
        /// marked visible there.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static SoulcraftSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SoulcraftSettings();
                    // Loads the content named SoulcraftSettings and then reads its child of the
                    // same name, the node SaveToXml adds.
                    XmlContent node = new XmlContent(SoulcraftSettingsKeyword);
                    Delta.Utilities.Xml.XmlInfo info = new XmlInfo(node.XmlData);
                    instance.LoadFromXml(node.XmlData.GetChild(SoulcraftSettingsKeyword), info);
                    // LoadSaveFinished is called after loading, the same order SaveToFile uses
                    // after saving.
                    info.LoadSaveFinished();
                }
                return instance;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Camera Offset to target. This is modified per level by setting camera rotation
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Camera Offset to target. This is modified per level by setting camera rotation")]
        public Vector BaseCameraOffset { get; set; }


        /// <summary>
        /// Camera Offset of the target.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Camera Offset of the target.")]
        public Vector BaseCameraTargetOffset { get; set; }

        /// <summary>
        /// Camera AimRange of view
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Camera AimRange of view")]
        public float FieldOfView { get; set; }
      
        #endregion


        /// <summary>
        /// Private, so Instance is the only way to obtain the settings.
        /// </summary>
        private SoulcraftSettings()
        {
        }






        #region IXmlData & INode
        /// <summary>
        /// Always returns -1, whatever the argument; SetIdentifier stores nothing.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            //Identifier CAN be -1, it is not required to specify.
            return -1;
        }

        public void SetIdentifier(int identifier)
        {
            //Identifier CAN be -1, it is not required to specify.
        }

        public Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            Delta.Utilities.Xml.XmlNode result = parentNode.AddChild(SoulcraftSettingsKeyword);
            result.AddAttribute(BaseCameraOffsetProperty, BaseCameraOffset.ToString());
            result.AddAttribute(BaseCameraTargetOffsetProperty, BaseCameraTargetOffset.ToString());
            // Vectors are written with Vector.ToString and floats with the invariant culture;
            // LoadFromXml reads them back with Vector.FromString and invariant parsing.
            result.AddAttribute(FieldOfViewProperty, FieldOfView.ToString(CultureInfo.InvariantCulture.NumberFormat));

            result.AddAttribute(OverviewCamVerticalDeltaProperty, OverviewCamVerticalDelta.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(OverviewCamHorizontalDeltaProperty, OverviewCamHorizontalDelta.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(HeroDefaultViewRadiusProperty, HeroDefaultViewRadius.ToString(CultureInfo.InvariantCulture.NumberFormat));

            return result;
        }

        public void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            BaseCameraOffset = Vector.FromString(node.GetAttribute(BaseCameraOffsetProperty, false));
            BaseCameraTargetOffset = Vector.FromString(node.GetAttribute(BaseCameraTargetOffsetProperty, false));

            float tempFileOfView;
            // FieldOfView changes only when the attribute parses; otherwise it keeps its previous
            // value, which is 0 on a freshly constructed instance.
            if (float.TryParse(node.GetAttribute(FieldOfViewProperty, false), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out tempFileOfView))
            {
                FieldOfView = tempFileOfView;
            }
            string xmlOverviewCamVerticalDelta = node.GetAttribute(OverviewCamVerticalDeltaProperty);
            // A missing or empty attribute falls back to the default, but text that is present and
            // not a number makes float.Parse throw.
            OverviewCamVerticalDelta = String.IsNullOrEmpty(xmlOverviewCamVerticalDelta) ? 1.0f : float.Parse(xmlOverviewCamVerticalDelta, CultureInfo.InvariantCulture.NumberFormat);

            string xmlOverviewCamHorizontalDelta = node.GetAttribute(OverviewCamHorizontalDeltaProperty);
            OverviewCamHorizontalDelta = String.IsNullOrEmpty(xmlOverviewCamHorizontalDelta) ? 1.0f : float.Parse(xmlOverviewCamHorizontalDelta, CultureInfo.InvariantCulture.NumberFormat);

            string xmlHeroDefaultViewRadius = node.GetAttribute(HeroDefaultViewRadiusProperty);
            HeroDefaultViewRadius = String.IsNullOrEmpty(xmlHeroDefaultViewRadius) ? 11.5f : float.Parse(xmlHeroDefaultViewRadius, CultureInfo.InvariantCulture.NumberFormat);
        }

        public void SaveToFile(string filepath)
        {
            // The root is named GlobalSettings and SaveToXml adds the SoulcraftSettings node
            // beneath it, so the file nests the settings one level below the root.
            XmlNode rootXmlNode = new XmlNode("GlobalSettings");
            XmlInfo info = new XmlInfo(rootXmlNode, XmlVersion, LoadSaveMode.Saving);
            SaveToXml(rootXmlNode, info);
            info.LoadSaveFinished();
            rootXmlNode.Save(filepath);
        }
        #endregion
    }
}
