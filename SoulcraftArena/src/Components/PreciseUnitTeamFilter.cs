using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Delta;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Keeps only units whose team is in TeamsPassedAlong; an empty list lets nothing through.
	/// </summary>
	class PreciseUnitTeamFilter: BaseFilter
	{
		#region TeamsPassed

		/// <summary>
		/// All the teams that are okay to pass
		/// </summary>
		public List<UnitTeam> TeamsPassedAlong;

		#endregion
		#region Properties/Fields

		private const string TeamsPassedAlongProperty = "TeamsPassedAlong";

		#endregion
		#region Constructor
		/// <summary>
		/// Constructor for PreciseUnitTeamFilter for default teams
		/// </summary>
		public PreciseUnitTeamFilter()
		{
			TeamsPassedAlong = new List<UnitTeam>();
		}
		#endregion
		#region Methods

		/// <summary>
		/// Passes all units along that are in the specified teams.
		/// </summary>
		/// <param name="unitList">The unitList to be filtered</param>
		/// <returns>The filtered unitList.</returns>
		public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
		{
			List<BaseUnit> filteredUnitList = new List<BaseUnit>();
			foreach (BaseUnit unit in unitList)
			{
				// Matching is exact on the team value, with no notion of allies or enemies.
				if (TeamsPassedAlong.Contains(unit.Team))
				{
					filteredUnitList.Add(unit);
				}
			}
			return filteredUnitList;
		}

		/// <summary>
		/// Load this component from xml
		/// </summary>
		/// <param name="node">The node to load this component from</param>
		/// <param name="info">General file info</param>
		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			// Teams are stored in XML as their enum names, which are written by SaveToXml.
			IList<StringWrapper> teamsPassedAlongString = info.ListFromXml<StringWrapper>(node, TeamsPassedAlongProperty);
			TeamsPassedAlong = new List<UnitTeam>();
			foreach(StringWrapper teamString in teamsPassedAlongString)
			{
				// The initial value only serves as the out argument; unparseable names are
				// skipped.
				UnitTeam team = UnitTeam.Neutral;
				if(Enum.TryParse(teamString.Value, out team))
				{
					// Duplicate team names in the XML are collapsed to a single entry.
					if (!TeamsPassedAlong.Contains(team))
					{
						TeamsPassedAlong.Add(team);
					}					
				}
			}	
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
			IList<StringWrapper> teamList = new List<StringWrapper>();
			foreach(UnitTeam team in TeamsPassedAlong)
			{
				// Enum names are saved rather than numbers, so renaming a team breaks existing
				// XML.
				teamList.Add(new StringWrapper(team.ToString()));
			}
			info.ListToXml(node, TeamsPassedAlongProperty, teamList);
			return node;
		}

		/// <summary>
		/// Reads properties of the component from the given stream
		/// </summary>
		/// <param name="reader">The stream to read from</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if(mode == ReadWriteMode.Normal)
			{
				TeamsPassedAlong = new List<UnitTeam>();
				// The stream holds a count followed by one Int32 per team, matching WriteToStream;
				// unlike the XML load, nothing is deduplicated here.
				int numberOfTeams = reader.ReadInt32();
				for (int i=0;i<numberOfTeams; i++)
				{
					// Values are cast without validation, so unknown numbers become undefined
					// teams.
					TeamsPassedAlong.Add((UnitTeam)reader.ReadInt32());
				}
			}
		}

		/// <summary>
		/// Writes properties of the component to the given stream
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			if (mode == ReadWriteMode.Normal)
			{
				// Order and format must match ReadFromStream: count first, then the team values as
				// ints.
				writer.Write(TeamsPassedAlong.Count);
				foreach(UnitTeam team in TeamsPassedAlong)
				{
					writer.Write((int)team);
				}
			}
		}

		/// <summary>
		/// The team list is copied so the clone and the original can be edited separately.
		/// </summary>
		public override BaseFilter Clone()
		{
			PreciseUnitTeamFilter clone = base.Clone() as PreciseUnitTeamFilter;
			if(clone != null)
			{
				// The copy is skipped when base.Clone returns something else, and null is returned
				// as is.
				clone.TeamsPassedAlong = new List<UnitTeam>(TeamsPassedAlong);
			}
			return clone;
		}
		#endregion
	}
}
