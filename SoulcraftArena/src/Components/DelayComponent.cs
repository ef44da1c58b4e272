/*
 * Holds child components and starts them only after a delay, then ticks them on every later tick.
 * Server mode and client mode each keep their own elapsed time and started flag. Activate resets
 * only the pair for the current mode, and Tick advances only that pair. Tick adds Time.TickDelta
 * until the total passes the scaled Delay, then calls DelayExceededActivation once and marks the
 * children as started. SetTimer lets callers preset the elapsed time. Delay is persisted through
 * XML, whole-class streams and Clone.
 */
namespace SoulcraftArena.Components
{
    using System.Globalization;
    using System.IO;
    using Delta.Engine;
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;

    public class DelayComponent : BaseListStructureComponent
    {
        #region Constants
        private const string DelayProperty = "Delay";
        #endregion

        #region Private fields
        /// <summary>
        /// Client-side elapsed time since Activate, in Time.TickDelta units.
        /// </summary>
        private float activationTime = 0f;

        /// <summary>
        /// Client-side flag: true once the children have been activated.
        /// </summary>
        private bool componentsActivated = false;

        /// <summary>
        /// Server-side counterpart of activationTime.
        /// </summary>
        private float activationTimeServer = 0f;

        /// <summary>
        /// Server-side counterpart of componentsActivated.
        /// </summary>
        private bool componentsActivatedServer = false;
        #endregion

        public ParameterValue Delay { get; set; }

        public DelayComponent()
        {
            this.Delay = new ParameterValue();
        }

        #region BaseComponent members
        public override void Activate()
        {
            if (this.IsInServerMode)
            {
                this.componentsActivatedServer = false;

                this.activationTimeServer = 0f;
            }
            else
            {
                this.componentsActivated = false;

                this.activationTime = 0f;
            }
        }

        public override void Tick()
        {
            if (this.IsInServerMode)
            {
                this.Tick(ref this.activationTimeServer, ref this.componentsActivatedServer);
            }
            else
            {
                this.Tick(ref this.activationTime, ref this.componentsActivated);
            }
        }

        /// <summary>
        /// The ref parameters let one body update whichever time and flag pair the caller picked.
        /// On the tick the delay is passed, the children are activated but not ticked; ticking
        /// starts on the next call.
        /// </summary>
        private void Tick(ref float usedActivationTime, ref bool usedComponentsActivated)
        {
            if (usedComponentsActivated)
            {
                this.TickComponents(this.currentComponentList);
            }
            else
            {
                usedActivationTime += Time.TickDelta;

                // The comparison is strict. With a delay of 1.0 and TickDelta 0.4, the totals 0.4
                // and 0.8 wait, and 1.2 fires on the third tick. A total exactly equal to the
                // delay does not fire.
                if (usedActivationTime > this.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Delay, this.ComponentProperties, 0f), ComponentMultiplierType.Delay))
                {
                    this.DelayExceededActivation();
                    // Set after the hook, so an override of DelayExceededActivation still sees the
                    // not-yet-started state.
                    usedComponentsActivated = true;
                }
            }
        }

        /// <summary>
        /// Virtual hook run once when the delay is passed. By default it activates every child in
        /// the list.
        /// </summary>
        protected virtual void DelayExceededActivation()
        {
            this.ActivateComponents(this.currentComponentList);
        }

        /// <summary>
        /// Appends without a duplicate check, so adding the same component twice makes it run
        /// twice.
        /// </summary>
        public void SetComponent(BaseComponent component)
        {
            this.currentComponentList.Add(component);
        }

        public override void Deactivate()
        {
            base.Deactivate();

            // Children are deactivated even if the delay never passed and they were never
            // activated.
            this.DeactivateComponents(this.currentComponentList);
        }

        public override void Render()
        {
            base.Render();

            this.RenderComponents(this.currentComponentList);
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

#pragma warning disable 219
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            node.AddAttribute(DelayProperty, this.Delay.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

#pragma warning disable 219
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            this.Delay = ParameterValue.Parse(node.GetAttribute(DelayProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.Delay.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.Delay.ReadFromStream(reader, mode);
            }
        }

        public override BaseComponent Clone()
        {
            DelayComponent clone = base.Clone() as DelayComponent;

            clone.Delay = this.Delay.Clone() as ParameterValue;

            return clone;
        }
        #endregion

        /// <summary>
        /// Changes only the elapsed time for the current mode and leaves the started flag alone. A
        /// value above the scaled delay triggers activation on the next Tick.
        /// </summary>
        public void SetTimer(float time)
        {
            if (this.IsInServerMode)
            {
                this.activationTimeServer = time;
            }
            else
            {
                this.activationTime = time;
            }
        }
    }
}
