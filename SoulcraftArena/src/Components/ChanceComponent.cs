/*
 * Runs a chance roll: Activate draws a random number and, only if it falls within ComponentChance,
 * activates the considered children in list order and hands them this component's properties. Tick
 * does nothing, so all work happens on activation. ComponentChance is saved as an XML attribute
 * and, in Full mode only, streamed after the base data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Components
{

    /// <summary>
    /// Activates its child components once, with a chance taken from ComponentChance as a fraction.
    /// </summary>
    public class ChanceComponent : BaseListStructureComponent
    {
        /// <summary>
        /// Attribute name shared by SaveToXml and LoadFromXml; changing it stops saved data from
        /// loading.
        /// </summary>
        private const string ComponentChanceProperty = "ComponentChance";

        public ParameterValue ComponentChance { get; set; }

        public ChanceComponent()
        {
            // ReadFromStream reads into this existing instance, so it must not be null before the
            // first read.
            this.ComponentChance = new ParameterValue();
        }

        public override void Activate()
        {
            // Roll is 1..100 and must be at most chance*100: 0.25 gives 25 of 100 rolls,
            // and 1.0 gives 100.
            Random rnd = new Random();
            // A chance of 0 or below never passes, since every roll is at least 1; above 1.0
            // always passes, for example 1.5 makes the limit 150.
            if (rnd.Next(1, 101) <= (this.ComponentChance.GetValue(this.ComponentProperties, 0)) * 100)
            {
                this.ActivateComponents(this.currentComponentList);
            }
        }

        public override void Tick()
        {
        }

        #region Protected Methods
        /// <summary>
        /// The force flag is set before the IsComponentConsidered check, so children that are
        /// skipped still keep it.
        /// </summary>
        protected void ActivateComponents(IList<BaseComponent> components)
        {
            foreach (var childComponent in components)
            {
                // Forcing is passed down only to structure children.
                if (this.ForceHandleChildComponents && childComponent is BaseStructureComponent)
                {
                    childComponent.ForceHandleChildComponents = true;
                }

                if (this.IsComponentConsidered(childComponent))
                {
                    // Children share this component's properties object rather than a copy.
                    childComponent.ComponentProperties = this.ComponentProperties;
                    childComponent.Activate();
                }
            }
        }
        #endregion

        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var childNode = base.SaveToXml(parentNode, info);
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            childNode.AddAttribute(ComponentChanceProperty, this.ComponentChance.ToString());
            return childNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            // Replaces the instance made in the constructor with the parsed value.
            this.ComponentChance = ParameterValue.Parse(node.GetAttribute(ComponentChanceProperty));
        }
        #endregion

        #region INetworkData Interface

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Chance travels only in Full mode and after the base data; ReadFromStream keeps the
            // same order and condition.
            if (mode == ReadWriteMode.Full)
            {
                this.ComponentChance.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.ComponentChance.ReadFromStream(reader, mode);
            }
        }
        #endregion

        public override BaseComponent Clone()
        {
            ChanceComponent ret = base.Clone() as ChanceComponent;
            // ComponentChance is replaced with the result of its own Clone, not whatever
            // base.Clone left in place.
            ret.ComponentChance = this.ComponentChance.Clone() as ParameterValue;
            return ret;
        }
    }
}
