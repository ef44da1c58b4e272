/*
 * Applies a damage-over-time buff to a unit. The buff's duration and interval come from their
 * ParameterValues, resolved against the owning component's properties. Its modifier is the
 * component's Damage value, scaled by the current skill's multiplier for the unit's kind and then
 * by Multiplier. Interval, Duration and Multiplier are saved to XML, streamed in client mode and
 * deep-copied by Clone.
 */
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	public class DotApply : BaseTargetApply
	{
		private const string IntervalProperty = "Interval";
		private const string DurationProperty = "Duration";
		private const string MultiplierProperty = "Multiplier";

		public ParameterValue Interval { get; set; }
		public ParameterValue Duration { get; set; }
		public ParameterValue Multiplier { get; set; }

		public DotApply()
		{
			Interval = new ParameterValue ();
			Duration = new ParameterValue ();
			Multiplier = new ParameterValue ();
		}

		public override void Apply (BaseUnit unit)
		{
			// The object initializer sets Value on the buff's existing Duration and Interval
			// members rather than replacing them. A new buff is built on each Apply, so no two
			// targets share one.
			DotBuff buff = new DotBuff ()
			{
				Duration = { Value = ParameterValue.GetValue (Duration, Component.ComponentProperties) },
				Interval = { Value = ParameterValue.GetValue (Interval, Component.ComponentProperties) },
				Caster = Component.ComponentProperties.GetUnit (ComponentUnitType.Caster)
			};
			
			// This is the base damage before the per-target and Multiplier scaling below.
			float val = Component.ComponentProperties.GetValue (ComponentValueType.Damage);
			
			BasePlayer player = unit as BasePlayer;
			ActiveSkill activeSkill = Component.ComponentProperties.GetSkill (ComponentSkillType.CurrentSkill);
			// Without a current skill, no tower, player or minion multiplier is applied and the
			// raw Damage value is kept.
			if (activeSkill != null)
			{
				// The tower check comes first, so a tower is scaled by the tower multiplier even
				// if it is also a BasePlayer. Non-tower players get the player multiplier, and
				// every other unit gets the minion multiplier.
				if (unit.IsTower)
				{
					val *= activeSkill.MainSkillActionContainer.GetValue (SkillValueType.DamageMultiplierToTowers);
				} else if (player != null)
				{
					val *= activeSkill.MainSkillActionContainer.GetValue (SkillValueType.DamageMultiplierToPlayers);
				} else
				{
					val *= activeSkill.MainSkillActionContainer.GetValue (SkillValueType.DamageMultiplierToMinions);
				}
			}
		
			// Example: with Damage 10, a player multiplier of 1.5 and Multiplier 0.2, the modifier
			// is 10 * 1.5 * 0.2 = 3.
			buff.Modifier.Value = val * ParameterValue.GetValue (Multiplier, Component.ComponentProperties);
			buff.Activate (unit);				
		}
		
		public override BaseTargetApply Clone ()
		{
			DotApply result = base.Clone () as DotApply;
			result.Interval = Interval.Clone () as ParameterValue;
			result.Duration = Duration.Clone () as ParameterValue;
			result.Multiplier = Multiplier.Clone () as ParameterValue;
			
			return result;
		}
		
		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);
			thisNode.AddAttribute (DurationProperty, Duration.ToString ());
			thisNode.AddAttribute (IntervalProperty, Interval.ToString ());
			thisNode.AddAttribute (MultiplierProperty, Multiplier.ToString ());
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);
			Duration = ParameterValue.Parse (node.GetAttribute (DurationProperty, false));
			Interval = ParameterValue.Parse (node.GetAttribute (IntervalProperty, false));
			Multiplier = ParameterValue.Parse (node.GetAttribute (MultiplierProperty, false));
		}
		
		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			if (mode == ReadWriteMode.Client)
			{
				// The stream order is Duration, Interval, then Multiplier. ReadFromStream must
				// read the values back in exactly this order.
				Duration.WriteToStream (writer, mode);
				Interval.WriteToStream (writer, mode);
				Multiplier.WriteToStream (writer, mode);
			}
		}

		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);
			if (mode == ReadWriteMode.Client)
			{
				Duration.ReadFromStream (reader, mode);
				Interval.ReadFromStream (reader, mode);
				Multiplier.ReadFromStream (reader, mode);
			}
		}
	}
}
