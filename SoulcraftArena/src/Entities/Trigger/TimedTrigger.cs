/*
 * Counts down a millisecond delay while active and fires the trigger when the delay reaches zero.
 * Each tick subtracts the time passed since the previous tick. While the trigger is inactive or
 * the level is frozen, the reference time is reset instead, so paused time is not counted. The
 * trigger starts inactive, and the remaining delay is saved to XML.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Multiplayer;
using Android.Runtime;

namespace SoulcraftArena.Entities.Trigger
{
	[Preserve(AllMembers = true)]
	public class TimedTrigger : BaseTrigger
	{
		private const string TimeTillActivationProperty = "TimeTillActivation";

		[Category("Trigger"), Description("How long it takes until this trigger fires. [ms]"), Browsable(true)]
		public long TimeTillActivation { get; set; }

		private long lastTime;

		public TimedTrigger() : this(Vector.Zero, null, 0)
		{
			
		}

		public TimedTrigger(Vector position, TriggerAction action, long timeTillActivation) : base(position, action)
		{
			lastTime = Time.Milliseconds;
			
			TimeTillActivation = timeTillActivation;
			IsActive = false;
		}

		public void Reset()
		{
			lastTime = Time.Milliseconds;
		}

		#region Update

		public override void Tick()
		{
			if (!IsActive || (ParentLevel != null && ParentLevel.IsFreezed))
			{
				Reset();
				return;
			}

			// For example, 500 left with 120 ms since the last tick leaves 380. The property
			// itself is decremented, so saving stores the remaining time, not the original delay.
			TimeTillActivation -= Time.Milliseconds - lastTime;
			lastTime = Time.Milliseconds;

			if(TimeTillActivation <= 0)
			{
				Activate();
			}
		}

		#endregion

		#region Load / Save

		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);

			TimeTillActivation = Int64.Parse(node.GetAttribute(TimeTillActivationProperty, false), CultureInfo.InvariantCulture.NumberFormat);
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);

			node.AddAttribute(TimeTillActivationProperty, TimeTillActivation.ToString(CultureInfo.InvariantCulture.NumberFormat));

			return node;
		}

		#endregion
	}
}
