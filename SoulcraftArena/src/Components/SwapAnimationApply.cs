using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Represents an apply, which swaps one animation of the unit for another.
    /// </summary>
    public class SwapAnimationApply : BaseTargetApply
    {

        #region member
        /// <summary>
        /// Hidden name of the xml property for the source name parameter.
        /// </summary>
        private const string SourceNameProperty = "SourceName";

        /// <summary>
        /// Hidden name of the xml property for the destination name parameter.
        /// </summary>
        private const string DestNameProperty = "DestName";

        /// <summary>
        /// Gets or sets the source animation name parameter.
        /// </summary>
        public ParameterString SourceName { get; set; }

        /// <summary>
        /// Gets or sets the destination animation name parameter.
        /// </summary>
        public ParameterString DestName { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SwapAnimationApply()
        {
            SourceName = new ParameterString();
            DestName = new ParameterString();
        }

        #endregion

        #region Apply

        /// <summary>
        /// Swaps the animation on the unit.
        /// </summary>
        /// <param name="unit">Specifies the target unit.</param>
        public override void Apply(BaseUnit unit)
        {
            // Both names are resolved once here for the event sent to clients.
            string dbgSrcName = ParameterString.GetValue(SourceName, this.Component.ComponentProperties, "");
            string dbgDestName = ParameterString.GetValue(DestName, this.Component.ComponentProperties, "");
            
            // Only the server sends the event, so clients learn of the swap from it rather than
            // from their own activation.
            if ( MultiplayerSystem.Instance.Mode == MultiplayerMode.Server )
            {
                // server sends the event to all clients
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new SwapAnimationEvent(unit, dbgSrcName, dbgDestName));
            }

            // Clients do not swap locally; the server and offline play do it, and clients rely on
            // the event sent above.
            if (!MultiplayerSystem.IsClient)
            {
                unit.SwapAnimation( ParameterString.GetValue(SourceName, this.Component.ComponentProperties, ""),
                                ParameterString.GetValue(DestName, this.Component.ComponentProperties, ""));
            }
        }

        #endregion

        #region XML

        /// <summary>
        /// Saves the properties to the xml.
        /// </summary>
        /// <param name="parentNode">Specifies the parent node.</param>
        /// <param name="info">Specifies the xml info.</param>
        /// <returns>The instance node.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode result = base.SaveToXml(parentNode, info);

            result.AddAttribute(SwapAnimationApply.SourceNameProperty, this.SourceName.ToString());
            result.AddAttribute(SwapAnimationApply.DestNameProperty, this.DestName.ToString());

            return result;
        }

        /// <summary>
        /// Loads the properties from the xml.
        /// </summary>
        /// <param name="node">Specifies the instance node.</param>
        /// <param name="info">Specifies the xml info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Missing attributes are read as not required, leaving the parse to decide the
            // defaults.
            this.SourceName = ParameterString.Parse(node.GetAttribute(SwapAnimationApply.SourceNameProperty, false));
            this.DestName = ParameterString.Parse(node.GetAttribute(SwapAnimationApply.DestNameProperty, false));
        }

        #endregion

        #region Socket

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Full)
            {
                // The source name comes before the destination name, in the same order
                // ReadFromStream reads them.
                SourceName.WriteToStream(writer, mode);
                DestName.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Full)
            {
                SourceName.ReadFromStream(reader, mode);
                DestName.ReadFromStream(reader, mode);
            }
        }

        #endregion

        #region clone

        /// <summary>
        /// Clones the swap animation apply.
        /// </summary>
        /// <returns>The clone instance.</returns>
        public override BaseTargetApply Clone()
        {
            SwapAnimationApply result = base.Clone() as SwapAnimationApply;

            result.SourceName = this.SourceName.Clone() as ParameterString;
            result.DestName = this.DestName.Clone() as ParameterString;

            return result;
        }

        #endregion

    }
}
