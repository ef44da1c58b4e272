/*
 * Runs a list of child components for a limited time once activated. Separate client and server
 * timers mean server-mode and client-mode runs never share a countdown. Activate reads TickTime
 * and activates the children. Each Tick counts the active timer down by the frame delta and ticks
 * the children while time remains, then deactivates them when it runs out. Render draws the
 * children only while time remains, and Deactivate shuts them down only if the timer has not
 * already done so.
 */
using System.IO;
using Delta.Engine;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TimeComponent : BaseListStructureComponent
    {
        private const string TickTimeProperty = "TickTime";
        private float remainingTime;
        private float remainingTimeServer;
        /// <summary>
        /// Set when TickTime resolves to 0 or less. The children are then activated but never
        /// ticked or rendered by this component, and only Deactivate shuts them down.
        /// </summary>
        private bool activeWithoutTime;
        private bool activeWithoutTimeServer;

        public ParameterValue TickTime { get; set; }

        public TimeComponent()
        {
            TickTime = new ParameterValue();
        }

        public override void Activate()
        {
            if(IsInServerMode)
            {
                remainingTimeServer = ParameterValue.GetValue(TickTime, ComponentProperties, 0);
                activeWithoutTimeServer = remainingTimeServer <= 0;
            }
            else
            {
                remainingTime = ParameterValue.GetValue(TickTime, ComponentProperties, 0);
                activeWithoutTime = remainingTime <= 0;
            }

            ActivateComponents(currentComponentList);
        }

        public override void Tick()
        {
            if(IsInServerMode)
            {
                Tick(ref remainingTimeServer);
            }
            else
            {
                Tick(ref remainingTime);
            }
        }

        private void Tick(ref float usedRemainingTime)
        {
            // Children are ticked on the frame that crosses zero and then deactivated in the same
            // call. Example: TickTime 1.0 with a delta of 0.4 leaves 0.6, then 0.2, then -0.2. The
            // third tick runs the children one last time and deactivates them, and later ticks do
            // nothing.
            if(usedRemainingTime > 0)
            {
                usedRemainingTime -= Time.TickDelta;

                TickComponents(currentComponentList);

                if(usedRemainingTime <= 0)
                {
                    DeactivateComponents(currentComponentList);
                }
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            if(IsInServerMode)
            {
                Deactivate(ref remainingTimeServer);
                activeWithoutTimeServer = false;
            }
            else
            {
                Deactivate(ref remainingTime);
                activeWithoutTime = false;
            }
        }

        private void Deactivate(ref float usedRemainingTime)
        {
            // Deactivates the children only while the timer is still running or in the untimed
            // case, so children already shut down by Tick are not deactivated twice.
            bool activeWithoutTimer = IsInServerMode ? activeWithoutTimeServer : activeWithoutTime;
            if(usedRemainingTime > 0 || activeWithoutTimer)
            {
                DeactivateComponents(currentComponentList);
            }
        }

        public override void Render()
        {
            base.Render();

            if(IsInServerMode)
            {
                Render(ref remainingTimeServer);
            }
            else
            {
                Render(ref remainingTime);
            }
        }

        private void Render(ref float usedRemainingTime)
        {
            if(usedRemainingTime > 0)
            {
                RenderComponents(currentComponentList);
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(TickTimeProperty, TickTime.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            TickTime = ParameterValue.Parse(node.GetAttribute(TickTimeProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                TickTime.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                TickTime.ReadFromStream(reader, mode);
            }
        }

        public override BaseComponent Clone()
        {
            TimeComponent cloned = base.Clone() as TimeComponent;
            cloned.TickTime = TickTime.Clone() as ParameterValue;

            return cloned;
        }

        #endregion
    }
}
