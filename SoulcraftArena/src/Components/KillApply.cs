using System.IO;
using Delta;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Kills the unit we apply this to
	/// </summary>
	public class KillApply : BaseTargetApply
	{
		#region Fields/Properties

		private const string KillerNullProperty = "KillerNull";

		private const string KillIfImmuneProperty = "KillIfImmune";

		/// <summary>
		/// If true, will kill the unit without passing a killer to the unit's death event
		/// </summary>
		public ParameterBoolean KillerNull
		{
			get;
			set;
		}

		/// <summary>
		/// If true, will kill the unit even if he has a damage immune or untargetable buff
		/// </summary>
		public ParameterBoolean KillIfImmune
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public KillApply()
			: base()
		{
			KillerNull = new ParameterBoolean();
			KillIfImmune = new ParameterBoolean();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Kills the given target
		/// </summary>
		/// <param name="unit">the unit to kill</param>
		public override void Apply(BaseUnit unit)
		{
			// The immunity check is skipped only when KillIfImmune resolves to true; a missing
			// value counts as false.
			if (!ParameterBoolean.GetValue(KillIfImmune, Component.ComponentProperties, false))
			{
				// Damage-immune or untargetable units survive, and no death event is raised for
				// them.
				if (unit.StatProperties.HasBuff(BuffType.DamageImmune) || unit.StatProperties.HasBuff(BuffType.Untargetable))
				{
					return;
				}
			}

			// Health is zeroed before OnDeath so that death handlers already see the unit at zero
			// health.
			unit.Health = 0;
			// With KillerNull set, no killer is passed, so the kill is not credited to the caster.
			unit.OnDeath(ParameterBoolean.GetValue(KillerNull, Component.ComponentProperties, false) ? null : Component.ComponentProperties.GetUnit(ComponentUnitType.Caster), new Damage(), false);
		}

		/// <summary>
		/// Save this component to xml
		/// </summary>
		/// <param name="parentNode">The node to save this component to</param>
		/// <param name="info">General file info</param>
		/// <returns>The created xml node</returns>
		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);
			// Attribute names must match those read in LoadFromXml, or saved abilities lose these
			// flags.
			node.AddAttribute(KillerNullProperty, KillerNull.ToString());
			node.AddAttribute(KillIfImmuneProperty, KillIfImmune.ToString());
			return node;
		}

		/// <summary>
		/// Load this component from xml
		/// </summary>
		/// <param name="node">The node to load this component from</param>
		/// <param name="info">General file info</param>
		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			KillerNull = ParameterBoolean.Parse(node.GetAttribute(KillerNullProperty, false));
			KillIfImmune = ParameterBoolean.Parse(node.GetAttribute(KillIfImmuneProperty, false));
		}

		/// <summary>
		/// Writes properties to the given stream
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			// Flags are only synced in Normal mode; ReadFromStream must mirror this order and
			// condition exactly.
			if (mode == ReadWriteMode.Normal)
			{
				KillerNull.WriteToStream(writer, mode);
				KillIfImmune.WriteToStream(writer, mode);
			}
		}

		/// <summary>
		/// Reads properties from the given stream
		/// </summary>
		/// <param name="reader">The stream to read from</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if (mode == ReadWriteMode.Normal)
			{
				KillerNull.ReadFromStream(reader, mode);
				KillIfImmune.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseTargetApply Clone()
		{
			// The cast assumes base.Clone returns a KillApply, and the parameters are copied so
			// the clone can be edited on its own.
			KillApply clone = base.Clone() as KillApply;
			clone.KillerNull = KillerNull.Clone() as ParameterBoolean;
			clone.KillIfImmune = KillIfImmune.Clone() as ParameterBoolean;
			return clone;
		}

		#endregion
	}
}
