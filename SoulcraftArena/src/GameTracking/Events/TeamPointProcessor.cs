using System.Collections.Generic;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.GameTracking.Events
{
    #region ProcessEvents

    /// <summary>
    /// Point processor
    /// </summary>
    public class TeamPointProcessor : BaseProcessor
    {
        /// <summary>
        /// How many points the blue team has.
        /// </summary>
        public int BlueTeamPoints { get; set; }

        /// <summary>
        /// How many points the red team has.
        /// </summary>
        public int RedTeamPoints { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public TeamPointProcessor()
        {
            // Registering the event type lets the base processor route point events here; without
            // it this processor receives none.
            ProcessorEventTypes.Add(typeof(GamePointEvent));
        }

        /// <summary>
        /// Adds the points of all point events to the teams.
        /// </summary>
        /// <param name="eventList">The event list.</param>
        public override void ProcessEvents(List<ProcessorEvent> eventList)
        {
            base.ProcessEvents(eventList);
            // Events are applied in list order, so a reset part way through the list wipes only
            // the points added before it.
            foreach (ProcessorEvent item in eventList)
            {
                GamePointEvent gamePointEvent = (item as GamePointEvent);
                // The list can hold other event types; anything that is not a point event is
                // skipped.
                if (gamePointEvent == null)
                {
                    continue;
                }
                // A reset event zeroes both teams and adds no points, whatever its Team and
                // PointsAdded say.
                if (gamePointEvent.IsResetEvent)
                {
                    RedTeamPoints = 0;
                    BlueTeamPoints = 0;
                    continue;
                }
                // Team0 counts as blue and Team1 as red; any other team value adds nothing to
                // either side.
                switch (gamePointEvent.Team)
                {
                    case UnitTeam.Team0:
                        BlueTeamPoints += gamePointEvent.PointsAdded;
                        break;
                    case UnitTeam.Team1:
                        RedTeamPoints += gamePointEvent.PointsAdded;
                        break;
                }
            }
        }
    }

    #endregion
}
