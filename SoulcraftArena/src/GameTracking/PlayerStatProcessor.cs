using System.Collections.Generic;
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.GameTracking
{
    public class PlayerStatProcessor: BaseProcessor
    {
        /// <summary> The player associated with the stat processor </summary>
        private BasePlayer player;

        /// <summary> Get and set kills </summary>
        public int Kills { get; set; }

        /// <summary> Get and set deads </summary>
        public int Deads { get; set; }

        /// <summary> Get and set farm (neutral unit and lane creep kills) </summary>
        public int Farm { get; set; }

        /// <summary> Get and set assists </summary>
        public int Assists { get; set; }

        /// <summary> Constructor </summary>
        public PlayerStatProcessor(BasePlayer setPlayer)
        {
            this.player = setPlayer;
            // Only kill events reach this processor; the player counts come from KillEvent alone.
            this.ProcessorEventTypes.Add(typeof(KillEvent));

        }

        /// <summary> Process events </summary>
        public override void ProcessEvents(List<ProcessorEvent> eventList)
        {
            base.ProcessEvents(eventList);
            foreach (var ev in eventList)
            {
                var killEvent = ev as KillEvent;
                if (killEvent != null)
                {
                    this.ProcessKillEvent(this.player, killEvent);
                    // Each kill is counted for both the player and its AlternativePlayer into the
                    // same counters; a null alternative player is skipped.
                    this.ProcessKillEvent(this.player.AlternativePlayer, killEvent);
                }
            }
        }

        /// <summary>
        /// Update stats for this player if necessary:
        /// Count a kill (Killer = this, Casualty = enemy hero),
        /// Count a death (Casualty = this and not alternative player)
        /// Count an assist (Killer != this, Casualty = enemy hero and killer within XX
        /// seconds within damage done)
        /// Count a farm (Killer = this, Casualty = creep or neutral unit)
        /// </summary>
        private void ProcessKillEvent(BasePlayer playerToCheck, KillEvent killEvent)
        {
            if (playerToCheck == null)
            {
                return;
            }
            if (killEvent.Casualty == null || killEvent.Killer == null)
            {
                return;
            }
            // the players inside here are those that last damaged the casualty within certain timeframe
            var casualtyMemory = killEvent.Casualty.ShortTermMemory.ReflectAllObjects<BasePlayer>(1);
            if (playerToCheck == killEvent.Killer && playerToCheck != killEvent.Casualty)
            {
                // A kill of a casualty marked IsEnemy counts as farm; any other casualty counts as
                // a kill.
                if (killEvent.Casualty.IsEnemy)
                {
                    this.Farm++;
                }
                else
                {
                    this.Kills++;
                }
            }
            else if (playerToCheck == killEvent.Casualty)
            {
                // Self kills land here as deaths, because the first branch excludes Killer equal
                // to Casualty. Deaths of the alternative player are not counted.
                if (playerToCheck == this.player)
                {
                    this.Deads++;
                }
            }
            else if (casualtyMemory != null)
            {
                // just want to count one assist here
                if (casualtyMemory.Contains(playerToCheck))
                {
                    this.Assists++;
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
 	        base.WriteToStream(writer, mode);
            // Written in the same order ReadFromStream reads: kills, deaths, farm, assists, each
            // as a 32 bit int.
            writer.Write(this.Kills);
            writer.Write(this.Deads);
            writer.Write(this.Farm);
            writer.Write(this.Assists);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
 	        base.ReadFromStream(reader, mode);
            this.Kills = reader.ReadInt32();
            this.Deads = reader.ReadInt32();
            this.Farm = reader.ReadInt32();
            this.Assists = reader.ReadInt32();
        }
    }
}
