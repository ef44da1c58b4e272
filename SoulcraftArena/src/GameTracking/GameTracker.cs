using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.GameTracking
{
    /// <summary>
    /// More details about gameplay are tracked here.
    /// Class to keep track of game events: this is a ticked class and should be updated each frame.
    /// Processors can register at him and receive events that were created since the last game frame.
    /// It also implements a list of useful getter methods that allow classes with limited access to game
    /// state information to retrieve this information easily.
    /// </summary>
    public class GameTracker
    {
        /// <summary> Map to resolve processors by event type </summary>
        private Dictionary<Type, List<BaseProcessor>> processorsToEventTypes;

        /// <summary> Contains the events in the order they are received </summary>
        private Dictionary<Type, List<ProcessorEvent>> eventsToEventTypes;

        /// <summary> Constructor </summary>
        public GameTracker()
        {
            this.processorsToEventTypes = new Dictionary<Type, List<BaseProcessor>>();
            this.eventsToEventTypes = new Dictionary<Type, List<ProcessorEvent>>();
        }

        #region Processor Management

        /// <summary> Add processor to process events </summary>
        public void AddProcessor(BaseProcessor processor)
        {
            foreach (Type eventType in processor.ProcessorEventTypes)
            {
                if (!this.processorsToEventTypes.ContainsKey(eventType))
                {
                    this.processorsToEventTypes.Add(eventType, new List<BaseProcessor>());
                }
                this.processorsToEventTypes[eventType].Add(processor);
            }
        }

        /// <summary> Create and process a new event and register it at the game tracker directly </summary>
        public void AddProcessorEvent(ProcessorEvent processorEvent, bool fromNetwork = false)
        {
            // A client only takes events arriving from the network, so its local state follows the
            // server instead of counting twice.
            if (!MultiplayerSystem.IsClient || fromNetwork)
            {
                Type type = processorEvent.GetType();
                if (!this.eventsToEventTypes.ContainsKey(type))
                {
                    this.eventsToEventTypes.Add(type, new List<ProcessorEvent>());
                }
                // Events queue by their exact runtime type; processors registered for a base type
                // do not receive subclasses.
                this.eventsToEventTypes[type].Add(processorEvent);
            }
        }

        /// <summary> Remove the processor </summary>
        public void RemoveProcessor(BaseProcessor processor)
        {
            foreach (Type eventType in processor.ProcessorEventTypes)
            {
                if (this.processorsToEventTypes.ContainsKey(eventType))
                {
                    this.processorsToEventTypes[eventType].Remove(processor);
                }
            }
        }

        #endregion

        #region Main update hook

        /// <summary> Tick method for processing events </summary>
        public void Tick()
        {
            if (!MultiplayerSystem.IsClient)
            {
                GameScene currentGame = Program.OverrideScene as GameScene;
                // Only the server or a single player game emits seconds, and only while the game
                // is running; clients get time through synced events.
                if (Time.EverySecond && currentGame != null && currentGame.currentLevel != null)
                {
                    if (currentGame.currentLevel.GameMode.PlayersReadyGameRunning)
                    {
                        AddProcessorEvent(new SecondElapsedEvent());
                    }
                }
            }
            // processor event gathering/managing
            foreach (Type eventType in this.eventsToEventTypes.Keys)
            {
                // Events of a type with no processor are never cleared and keep piling up.
                if (!this.processorsToEventTypes.ContainsKey(eventType))
                {
                    continue;
                }
                List<ProcessorEvent> eventList = this.eventsToEventTypes[eventType];
                if (eventList.Count <= 0)
                {
                    continue;
                }
                // Every processor of the type gets the same list; processors must not change it,
                // because it is cleared after the loop.
                foreach (var processor in this.processorsToEventTypes[eventType])
                {
                    processor.ProcessEvents(eventList);
                }

                // Synced after local processing, so clients get each event after the server has
                // applied it.
                if (MultiplayerSystem.IsServer)
                {
                    foreach (ProcessorEvent pe in eventList)
                    {
                        if (pe.WantSync)
                            MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(pe));
                    }
                }

                // Cleared in place so the list stays in the dictionary for the next frame.
                eventList.Clear();
            }
        }

        #endregion
    }
}
