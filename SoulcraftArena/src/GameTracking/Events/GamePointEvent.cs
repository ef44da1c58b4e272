using System.IO;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.GameTracking;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;
namespace SoulcraftArena.GameTracking.Events
{
    /// <summary>
    /// Point giving event.
    /// This component makes a game score in case of winning the game (CTF etc.),
    /// e.g. flags captured by a team.
    /// The amount of game scored could be different to the gaming time count.
    /// </summary>
    public class GamePointEvent : ProcessorEvent
    {
        /// <summary> The team that scored points </summary>
        public UnitTeam Team;

        /// <summary> The added amount of points </summary>
        public int PointsAdded;

        /// <summary> Constructor </summary>
        public GamePointEvent() : this(false) { }

        /// <summary> Constructor </summary>
        public GamePointEvent(bool isResetEvent) : base(isResetEvent)
        {
            // Only this constructor sets WantSync; the points and team constructor leaves it at
            // the base default.
            this.WantSync = true;
            this.PointsAdded = 0;
            this.Team = UnitTeam.Neutral;
        }

        /// <summary> Constructor </summary>
        public GamePointEvent(int setAddPoints, UnitTeam setTeam)
        {
            this.PointsAdded = setAddPoints;
            this.Team = setTeam;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(this.PointsAdded);
            // The team goes out as an int and is cast back on read, so the UnitTeam numbering must
            // match on server and client.
            writer.Write((int)this.Team);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.PointsAdded = reader.ReadInt32();
            this.Team = (UnitTeam)reader.ReadInt32();
        }
    }
}
