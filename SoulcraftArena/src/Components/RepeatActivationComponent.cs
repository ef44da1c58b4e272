namespace SoulcraftArena.Components
{
    using System.IO;
    using System.Linq;
    using Delta.Engine;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Activates its components repeated with a specified interval
    /// </summary>
    public class RepeatActivationComponent : BaseListStructureComponent
    {
        /// <summary>
        /// Read in LoadFromXml without the false flag, unlike the attributes of the apply
        /// components.
        /// </summary>
        private const string IntervalProperty = "Interval";

        /// <summary>
        /// The remaining activation duration
        /// </summary>
        private float remainingActivationDuration;

        /// <summary>
        /// The remaining activation duration for server
        /// </summary>
        private float remainingActivationDurationServer;

        /// <summary>
        /// Gets or sets the interval between two activations
        /// </summary>
        public ParameterValue Interval { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatActivationComponent"/> class
        /// </summary>
        public RepeatActivationComponent()
        {
            this.Interval = new ParameterValue();
        }

        /// <summary>
        /// Activates this component
        /// </summary>
        public override void Activate()
        {
            // Children are activated immediately, and the first repeat comes after one interval.
            float interval = ParameterValue.GetValue(this.Interval, this.ComponentProperties, 0.0f);

            // Activation comes first and the timer is set after, so the first activation never
            // waits.
            this.ActivateComponents(this.currentComponentList);

            if (this.IsInServerMode == true)
            {
                this.remainingActivationDurationServer = interval;
            }
            else
            {
                this.remainingActivationDuration = interval;
            }
        }

        /// <summary>
        /// Ticks every method of the IComponent interface in the given list
        /// </summary>
        public override void Tick()
        {
            if (this.IsInServerMode == true)
            {
                this.Tick(ref this.remainingActivationDurationServer);
            }
            else
            {
                this.Tick(ref this.remainingActivationDuration);
            }

            // Children are ticked every frame, whether or not a repeat fired this tick.
            this.TickComponents(this.currentComponentList);
        }

        /// <summary>
        /// Ticks this instance
        /// </summary>
        /// <param name="usedRemainingActivationDuration">Duration of the used remaining activation</param>
        private void Tick(ref float usedRemainingActivationDuration)
        {
            // When the countdown reaches zero or below, one interval is added back, which keeps
            // the overshoot: with an interval of 1 and a tick leaving -0.1, the next repeat comes
            // 0.9 s later.
            usedRemainingActivationDuration -= Time.TickDelta;

            if (usedRemainingActivationDuration > 0)
            {
                return;
            }

            // Only one interval is added per tick, so a tick longer than the interval fires once,
            // and the leftover debt fires again on later ticks.
            usedRemainingActivationDuration += ParameterValue.GetValue(this.Interval, this.ComponentProperties, 0.0f);

            this.ReactivateComponents(this.currentComponentList);
        }

        /// <summary>
        /// Deactivates every method of the IComponent interface in the given list
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();

            // The base deactivates before the children are deactivated.
            this.DeactivateComponents(this.currentComponentList);
        }

        /// <summary>
        /// Renders every method of the IComponent interface in the given list
        /// </summary>
        public override void Render()
        {
            base.Render();

            this.RenderComponents(this.currentComponentList);
        }

        /// <summary>
        /// Saves this instance into an XML node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">Information associated with all serialization calls.</param>
        /// <returns>The created node.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            
            node.AddAttribute(IntervalProperty, this.Interval.ToString());

            return node;
        }

        /// <summary>
        /// Loads this instance from an XML node.
        /// </summary>
        /// <param name="node">The XmlNode to load this instance from.</param>
        /// <param name="info">Information associated with all serialization calls.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            this.Interval = ParameterValue.Parse(node.GetAttribute(IntervalProperty));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only file mode writes the interval, and ReadFromStream must use the same condition.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Interval.WriteToStream(writer, mode);
            }
        }

        /// <summary>
        /// Deserializes the object from a stream
        /// </summary>
        /// <param name="reader">The binary reader used for reading</param>
        /// <param name="mode">The ReadWriteMode, only deserialize if it is in WriteToFile mode</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Interval.ReadFromStream(reader, mode);
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseComponent Clone()
        {
            var newObject = base.Clone() as RepeatActivationComponent;

            // Cloning the interval keeps the copy's timing independent; the countdowns themselves
            // are not copied here.
            newObject.Interval = this.Interval.Clone() as ParameterValue;

            return newObject;
        }
    }
}
