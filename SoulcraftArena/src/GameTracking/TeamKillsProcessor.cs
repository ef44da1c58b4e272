/*
 * Keeps running kill totals for each team from the kill events that the tracker passes in for each
 * tick. A kill counts for the killer's team only if three things hold: killer and casualty are
 * both set, they are different units, and each one either lacks the IsEnemy flag or has
 * ScoreRelevant set. A reset event sets both totals back to zero instead of counting.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.GameTracking.Events;

namespace SoulcraftArena.GameTracking
{
    /// <summary>
    /// Keeps sum of team kills (not counting minions or towers).
    /// Super useful, can display this to the UI.
    /// </summary>
    public class TeamKillsProcessor: BaseProcessor
    {
        /// <summary>
        /// These are the totals for Team0 (blue) and Team1 (red); kills made by any other team are
        /// not counted anywhere.
        /// </summary>
        public int BlueTeamKills { get; set; }
        public int RedTeamKills { get; set; }

        /// <summary> Constructor </summary>
        public TeamKillsProcessor()
        {
            // add processor events
            this.ProcessorEventTypes.Add(typeof(KillEvent));
        }

        /// <summary> Process event list </summary>
        public override void ProcessEvents(List<ProcessorEvent> eventList)
        {
            base.ProcessEvents(eventList);
            foreach (var ev in eventList)
            {
                var killEvent = ev as KillEvent;
                if (killEvent != null)
                {
                    if (killEvent.IsResetEvent)
                    {
                        this.RedTeamKills = 0;
                        this.BlueTeamKills = 0;
                    }
                    else
                    {
                        // Self kills and events that are missing either unit are skipped.
                        if (killEvent.Killer != null && killEvent.Casualty != null &&
                            killEvent.Killer != killEvent.Casualty)
                        {
                            // A unit with IsEnemy set counts only if ScoreRelevant is also set;
                            // the same test is applied to the killer and then to the casualty.
                            if (!killEvent.Killer.IsEnemy || killEvent.Killer.ScoreRelevant)
                            {
                                if (!killEvent.Casualty.IsEnemy || killEvent.Casualty.ScoreRelevant)
                                {
                                    UnitTeam team = killEvent.Killer.Team;
                                    switch (team)
                                    {
                                        case UnitTeam.Team0:
                                            this.BlueTeamKills++;
                                            // continue moves on to the next event, since nothing
                                            // after the switch runs for this one.
                                            continue;
                                        case UnitTeam.Team1:
                                            this.RedTeamKills++;
                                            continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
