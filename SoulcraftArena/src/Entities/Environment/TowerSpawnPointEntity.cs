/*
 * A level marker for tower placement that carries an ordering id, a lane id and a rotation about
 * Z. The three values go over the network in a fixed order, and the two ids are kept as XML
 * attributes.
 */
using System.ComponentModel;

// System
using System.Globalization;
using System.IO;

using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

// Multiplayer
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Entities.Environment
{
    public class TowerSpawnPointEntity : BaseEntity{private const string SpawnPointOrderIdProperty = "SpawnPointOrderId";
        private const string LaneIdProperty = "LaneId";

        #region Properties

        /// <summary>
        /// The id that is used to order the tower spawn points.
        /// </summary>
        [Description("The id that is used to order the tower spawn points.")]
        public int SpawnPointOrderId { get; set; }

        /// <summary>
        /// The id of the lane the tower spawn point is in, only id 0 has moving (currently - please update if changed).
        /// </summary>
        [Description("The id of the lane the tower spawn point is in, only id 0 has moving (currently - please update if changed).")]
        public int LaneId { get; set; }

        /// <summary>
        /// This is the amount the tower will be rotated.
        /// </summary>
        [Description("This is the amount the tower will be rotated.")]
        public float Rotation
        {
            get { return this.Orientation.Z; }
            // Setting Rotation replaces the whole orientation and zeroes X and Y. Example: an
            // orientation of (0.3, 0, 1.5) becomes (0, 0, 2) after Rotation = 2.
            set { this.Orientation = new Vector(0, 0, value); }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public TowerSpawnPointEntity()
        {
            // Unlike the other environment entities here that use ClientServer, this one syncs in
            // Server mode.
            this.WantSync = true;
            Sync = SyncMode.Server;
        }

        #region Methods
               
        #region [Multiplayer Serialization]

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Written for every mode, with no mode check. ReadFromStream must read the same three
            // values in the same order: int, int, float.
            writer.Write(SpawnPointOrderId);
            writer.Write(LaneId);
            writer.Write(Rotation);
        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.SpawnPointOrderId = reader.ReadInt32();
            this.LaneId = reader.ReadInt32();
            this.Rotation = reader.ReadSingle();
        }

        #endregion [Multiplayer Serialization]


        #region [XML]

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Call Base Method
            base.LoadFromXml(node, info);
            SpawnPointOrderId = int.Parse(node.GetAttribute(SpawnPointOrderIdProperty, false));
            // Nodes that fail the CheckVersion(156) test skip reading LaneId, which then keeps its
            // default of 0.
            if (info.CheckVersion(156))
            {
                LaneId = int.Parse(node.GetAttribute(LaneIdProperty, false));
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            //Call Base Method
            XmlNode node = base.SaveToXml(parentNode, info);
            // Both ids are always written, so saved nodes include LaneId whatever version they
            // were loaded from.
            node.AddAttribute(SpawnPointOrderIdProperty, SpawnPointOrderId.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(LaneIdProperty, LaneId.ToString(CultureInfo.InvariantCulture.NumberFormat));   
            return node;
        } 
        
        #endregion

        #endregion
    }
}
