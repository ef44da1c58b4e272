using System.Linq;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Entities {
	/// <summary>
	/// Represents the spawn location of a player in the world.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public class PlayerSpawnPoint : BaseEntity {
		//Properties Xml
		private const string TeamPropertyName = "Team";

		/// <summary>
		/// Team associated with this spawn point
		/// </summary>
		public UnitTeam Team { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public PlayerSpawnPoint()
			: this(Vector.Zero, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with position.
		/// </summary>
		public PlayerSpawnPoint(Vector setPosition)
			: this(setPosition, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with position and orientation.
		/// </summary>
		public PlayerSpawnPoint(Vector setPosition, Vector setOrientation)
			: base(setPosition, setOrientation) {
			// A narrow, tall box; its centre is lifted one unit so the box sits on the ground
			// instead of being half below it.
			pickingBoxSize = new Vector(1f, 1f, 2f);
			pickingBoxOffset = Vector.UnitZ;
			Team = UnitTeam.Team0;
		}

		/// <summary>
		/// Loads properties of an entity from a xml node.
		/// </summary>
		/// <param name="node">Xml node to load from.</param>
		public override void LoadFromXml(XmlNode node, XmlInfo info) {
			base.LoadFromXml(node, info);

			// Check version.
			if(info.CheckVersion(147)) {
				// The team attribute is only read for level files that pass the version check;
				// older files keep Team0.
				Team = (UnitTeam)int.Parse(node.GetAttribute(TeamPropertyName, false));
			}
		}
		/// <summary>
		/// Saves properties of an entity to a xml node.
		/// </summary>
		/// <param name="parentNode">The parent xml node.</param>
		/// <returns>The current entities xml node.</returns>
		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
			XmlNode objectNode = base.SaveToXml(parentNode, info);

			// Written as an invariant-culture integer so it parses back with int.Parse in
			// LoadFromXml.
			objectNode.AddAttribute(TeamPropertyName, ((int)Team).ToString
				(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));

			return objectNode;
		}
	}
}
