using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Prefers either players or NPCs, chosen by a bool property
	/// </summary>
	public class PreferUnitFilter : BaseFilter
	{
		#region Constants

		private const string PlayerProperty = "Player";

		#endregion

		#region Fields/Properties

		/// <summary>
		/// Whether to prefer players or NPCs
		/// </summary>
		public ParameterBoolean Player
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public PreferUnitFilter()
			: base()
		{
			Player = new ParameterBoolean();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Keeps only the preferred kind of units, if there are any
		/// </summary>
		/// <param name="unitList">The units to filter</param>
		/// <returns>The filtered units</returns>
		public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
		{
			// Units are split in one pass and keep their relative order within each group.
			IList<BaseUnit> players = new List<BaseUnit>();
			IList<BaseUnit> nonPlayers = new List<BaseUnit>();
			foreach (BaseUnit unit in unitList)
			{
				// Any BasePlayer counts as a player; everything else is treated as an NPC.
				if (unit is BasePlayer)
				{
					players.Add(unit);
				}
				else
				{
					nonPlayers.Add(unit);
				}
			}
			// An unset Player parameter resolves to false, which prefers NPCs.
			if (ParameterBoolean.GetValue(Player, ComponentProperties, false))
			{
				if (players.Count > 0)
				{
					return players;
				}
				// When the preferred kind is missing, the full list is returned so targeting never
				// becomes empty here.
				return unitList;
			}
			if (nonPlayers.Count > 0)
			{
				return nonPlayers;
			}
			// The same fallback applies for NPCs; the result is empty only if the input was empty.
			return unitList;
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
			// The attribute name must match the one read in LoadFromXml.
			node.AddAttribute(PlayerProperty, Player.ToString());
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
			Player = ParameterBoolean.Parse(node.GetAttribute(PlayerProperty, false));
		}

		/// <summary>
		/// Writes properties to the given stream
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			if (mode == ReadWriteMode.Normal)
			{
				// Player is synced only in Normal mode, and must be read under the same condition.
				Player.WriteToStream(writer, mode);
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
				Player.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseFilter Clone()
		{
			// The Player parameter is copied so the clone is independent.
			PreferUnitFilter clone = base.Clone() as PreferUnitFilter;
			clone.Player = Player.Clone() as ParameterBoolean;
			return clone;
		}

		#endregion
	}
}
