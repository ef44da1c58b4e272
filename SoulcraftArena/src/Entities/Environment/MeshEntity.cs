/*
 * A model entity whose mesh name is exposed in the editor as MeshContentName and is read from or
 * written to XML only in compiled load/save mode.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using System;
using System.ComponentModel;

namespace SoulcraftArena.Entities.Environment
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class MeshEntity : ModelEntity
    {
        #region [Properties]

        /// <summary>
        /// Alias for MeshName: reading or writing it reads or writes MeshName directly.
        /// </summary>
        [Category("General")]
        [Description("Content name of level mesh")]
        [Browsable(true)]
        public String MeshContentName
        {
            set { MeshName = value; }
            get { return MeshName; }
        }

        #endregion

        #region[Functions]
        public MeshEntity() : this("", Vector.Zero)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MeshEntity(string meshName, Vector position) : base(meshName, position)
        {}

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Call Base Method
            base.LoadFromXml(node, info);

            // In other modes this override adds nothing beyond the base load.
            if (info.Mode == LoadSaveMode.Compiled)
            {
                MeshName = node.GetAttribute(MeshNameProperty, false);
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            if (info.Mode == LoadSaveMode.Compiled)
            {
                // Mirrors LoadFromXml. The attribute exists only in compiled output, so load and
                // save must check the same mode.
                node.AddAttribute(MeshNameProperty, MeshName);
            }

            return node;
        }
        #endregion
    }
}
