/*
 * Tints the apply-target unit by calling Blink with a colour built from the r, g, b and a
 * parameters, for Duration. This happens in Render and only on the client whose own character is
 * the caster. Activate, Tick and Deactivate do nothing. The five parameters are stored as XML
 * attributes, written to streams in Full mode in the fixed order r, g, b, a, Duration, and
 * deep-cloned for copies.
 */
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class BlendColorComponent : BaseComponent
    {
        #region Private Member Variables
        private const string rProperty = "r";
        private const string gProperty = "g";
        private const string bProperty = "b";
        private const string aProperty = "a";
        private const string durationProperty = "Duration";
        #endregion

        #region Protected Member Variables
        private BaseUnit lastSelectedUnit;
        #endregion

        #region Parameters
        /// <summary>
        /// Each channel and Duration is resolved against ComponentProperties when rendering, with 0
        /// as the fallback value.
        /// </summary>
        private ParameterValue r;
        private ParameterValue g;
        private ParameterValue b;
        private ParameterValue a;
        private ParameterValue Duration;
        #endregion

        #region Constructors
        /// <summary>
        /// All five start as empty ParameterValue instances, so Render, streaming and cloning work
        /// even before LoadFromXml has filled them.
        /// </summary>
        public BlendColorComponent()
        {
            this.r = new ParameterValue();
            this.g = new ParameterValue();
            this.b = new ParameterValue();
            this.a = new ParameterValue();
            this.Duration = new ParameterValue();
        }
        #endregion

        #region Public Methods

        public override void Activate()
        {
        }

        public override void Render()
        {
            base.Render();
            // Other clients skip the effect, so only the caster's own client ever sees the blink.
            if (this.ComponentProperties.GetUnit(ComponentUnitType.Caster) != MultiplayerSystem.Instance.OwnCharacter)
            {
                return;
            }

            BaseUnit unit = this.ComponentProperties.GetUnit(ComponentUnitType.ApplyTarget);
            // There is no blink when there is no target or model, or when the model's blend colour
            // is exactly White. The effect is therefore applied only while the model already
            // carries a non-white blend colour.
            if (unit == null || unit.Model == null || unit.Model.BlendColor == PreciseColor.White)
            {
                return;
            }

            // This runs on every Render pass that gets this far. A parameter that yields nothing
            // falls back to 0: an unset a gives a fully transparent colour, and an unset Duration
            // gives a zero-length blink.
            unit.Blink(new PreciseColor(r.GetValue(ComponentProperties, 0),
                                        g.GetValue(ComponentProperties, 0),
                                        b.GetValue(ComponentProperties, 0),
                                        a.GetValue(ComponentProperties, 0)),
                                        Duration.GetValue(ComponentProperties, 0));
        }

        public override void Tick()
        {
        }

        public override void Deactivate()
        {
        }
        #endregion

        #region INetworkData Interface

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The base part is written first. The order r, g, b, a, Duration must match
            // ReadFromStream exactly.
            if (mode == ReadWriteMode.Full)
            {
                this.r.WriteToStream(writer, mode);
                this.g.WriteToStream(writer, mode);
                this.b.WriteToStream(writer, mode);
                this.a.WriteToStream(writer, mode);
                this.Duration.WriteToStream(writer, mode);
            }

        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            // Reads in the same order as WriteToStream, after the base part.
            if (mode == ReadWriteMode.Full)
            {
                this.r.ReadFromStream(reader, mode);
                this.g.ReadFromStream(reader, mode);
                this.b.ReadFromStream(reader, mode);
                this.a.ReadFromStream(reader, mode);
                this.Duration.ReadFromStream(reader, mode);
            }

        }
        #endregion

        #region ICloneable Interface
        public override BaseComponent Clone()
        {
            // The parameters are cloned one by one, so changing the copy's values leaves this
            // instance untouched.
            BlendColorComponent blend = base.Clone() as BlendColorComponent;
            blend.r = this.r.Clone() as ParameterValue;
            blend.g = this.g.Clone() as ParameterValue;
            blend.b = this.b.Clone() as ParameterValue;
            blend.a = this.a.Clone() as ParameterValue;
            blend.Duration = this.Duration.Clone() as ParameterValue;
            return blend;

        }
        #endregion

        # region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // The attributes go onto the node the base creates, so LoadFromXml reads them from
            // that same node.
            XmlNode node = base.SaveToXml(parentNode, info);
            node.AddAttribute(rProperty, this.r.ToString());
            node.AddAttribute(gProperty, this.g.ToString());
            node.AddAttribute(bProperty, this.b.ToString());
            node.AddAttribute(aProperty, this.a.ToString());
            node.AddAttribute(durationProperty, this.Duration.ToString());
            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            // Each attribute is parsed into a new ParameterValue, replacing the ones from the
            // constructor.
            this.r = ParameterValue.Parse(node.GetAttribute(rProperty));
            this.g = ParameterValue.Parse(node.GetAttribute(gProperty));
            this.b = ParameterValue.Parse(node.GetAttribute(bProperty));
            this.a = ParameterValue.Parse(node.GetAttribute(aProperty));
            this.Duration = ParameterValue.Parse(node.GetAttribute(durationProperty));
        }
        #endregion
    }
}
