#region Using Statements


using Delta.Engine;
using Delta.UserInterface.Graphics2D.Elements;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;

using SoulcraftArenaServerDatatypes;

using System.IO;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that applies damage over time.
    /// </summary>
    public class DotBuff : BaseBuff
    {
        #region Constants

        private const string IntervalProperty = "Interval";

        #endregion

        #region Fields

        /// <summary>
        /// Time carried over between ticks, so damage timing does not drift with the frame rate.
        /// </summary>
        private float currentIntervalTime;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the interval
        /// </summary>
        /// <value>The modifier.</value>
        public ParameterValue Interval
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="DotBuff"/> class.
        /// </summary>
        public DotBuff()
        {
            // Created up front so SetupParameters, Clone and the stream methods never see a null
            // Interval.
            Interval = new ParameterValue();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets up the values from the given properties.
        /// </summary>
        /// <param name="componentProperties">The properties of the component caller.</param>
        public override void SetupParameters(ComponentProperties componentProperties)
        {
            base.SetupParameters(componentProperties);
            // Resolves Interval from the caller's properties, then scales it by the caller's
            // Interval multiplier.
            Interval.Value = componentProperties.GetMultiplier(ParameterValue.GetValue(Interval, componentProperties), ComponentMultiplierType.Interval);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override AttributeModifier Clone()
        {
            DotBuff clone = base.Clone() as DotBuff;
            // Deep-copies Interval so SetupParameters on the clone does not change this template's
            // value.
            clone.Interval = Interval.Clone() as ParameterValue;

            return clone;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks the given condition.
        /// </summary>
        /// <param name="operation">The operation for fullfilling the condition.</param>
        /// <returns>true if condition was fulfilled.</returns>
        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            // The base parameters are checked first; Interval is tested only when none of them
            // match.
            if (base.FulFillsCondition(operation)) return true;

            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.Interval:
                    return operation.ConditionValue.Fulfills(Interval.Value, operation.CheckType);
            }

            return false;
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="parentNode">The node.</param>
        /// <param name="info">The XmlInfo.</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(IntervalProperty, Interval.ToString());

            return node;
        }

        /// <summary>
        /// Handle data in XmlNode.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The paths.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Replaces the Interval instance built in the constructor with the parsed one.
            Interval = ParameterValue.Parse(node.GetAttribute(IntervalProperty));
        }

        /// <summary>
        /// Write the component parameter to the given stream using the given writer.
        /// </summary>
        /// <param name="writer">The binary writer to output to stream.</param>
        /// <param name="mode">The mode of writer.</param>
        public override void WriteComponentParamsToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            // Interval is only part of the Permanent format; ReadComponentParamsFromStream checks
            // the same mode.
            if (mode == ReadWriteMode.Permanent)
            {
                Interval.WriteToStream(writer, mode);
            }
        }

        /// <summary>
        /// Read the component parameter from the given stream using the given reader.
        /// </summary>
        /// <param name="reader">The reader to get values from.</param>
        /// <param name="mode">The mode of reader.</param>
        public override void ReadComponentParamsFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadComponentParamsFromStream(reader, mode);

            if (mode == ReadWriteMode.Permanent)
            {
                Interval.ReadFromStream(reader, mode);
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Tick this modifier
        /// </summary>
        public override void Tick()
        {
            // Apply damage every interval
            if (Target == null) return;
            // Accumulates elapsed time before checking, so one long frame can deal several hits.
            this.currentIntervalTime += Time.TickDelta;
            // Example: Interval 0.5 and an accumulated 1.2 give two hits, leaving 0.2. An Interval
            // of 0 or below deals no interval damage.
            while (this.Interval.Value > 0 && this.currentIntervalTime > this.Interval.Value)
            {
                // Deals a flat Modifier.Value as physical damage, with no caster stats and empty
                // armor modifiers.
                Target.TakeDamage(this.Caster, new Damage(this.Modifier.Value, new ArmorModifiers(), DamageType.Physical), true);
                this.currentIntervalTime -= this.Interval.Value;
            }

            // The base tick runs after this frame's damage, so damage is applied before anything
            // the base tick does.
            base.Tick();
        }

        #endregion
    }
}
