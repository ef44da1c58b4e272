/*
 * Maps network event types to compact numeric ids and back, and is used when events are written to
 * and read from a stream. The static constructor lists every known event type once, and the
 * position of each type in that list becomes its id: AuthenticationFailedEvent is 0,
 * ClientConnectedEvent is 1, and SpawnEntityEvent, the 82nd entry, is 81. GetId looks up a type's
 * id by name for sending, and GetType turns a received id back into a type to instantiate. Because
 * ids come only from list order, inserting or moving an entry shifts every id after it.
 */
using System;
using System.Collections.Generic;

using SoulcraftArena.Helpers;
using Delta.Utilities.Helpers;
using SoulcraftArena.Multiplayer.Events;

namespace SoulcraftArena.Multiplayer.Messages
{
    public static class EventRegistry
    {
        static EventRegistry()
        {
            List<Type> networkEventList = new List<Type>();
            
			// The order of these entries is the wire format: a new type added at the end keeps all
			// existing ids unchanged, while one inserted in the middle renumbers the types below
			// it.
			networkEventList.Add(typeof(AuthenticationFailedEvent));
			networkEventList.Add(typeof(ClientConnectedEvent));
			networkEventList.Add(typeof(ClientGiveUpEvent));
			networkEventList.Add(typeof(ClientSkillDownEvent));
			networkEventList.Add(typeof(ClientSkillUpEvent));
			networkEventList.Add(typeof(ClientUpdateCameraEvent));
			networkEventList.Add(typeof(ContinuePreloadLevelEvent));
			networkEventList.Add(typeof(DenyChangePlayerEvent));
			networkEventList.Add(typeof(DistributionUpdateEvent));
			networkEventList.Add(typeof(GameEndedEvent));
			networkEventList.Add(typeof(GameFullEvent));
			networkEventList.Add(typeof(GameTrackerEvent));
			networkEventList.Add(typeof(GetLevelEntities));
			networkEventList.Add(typeof(IdleKickNotificationEvent));
			networkEventList.Add(typeof(NetworkIdIsEvent));
			networkEventList.Add(typeof(PlayerAlreadyChangedEvent));
			networkEventList.Add(typeof(PlaySoundEvent));
			networkEventList.Add(typeof(PrepareLevelEvent));
			networkEventList.Add(typeof(ResetGameModeEvent));
			networkEventList.Add(typeof(SetPrimaryLaneTeamBonusEvent));
			networkEventList.Add(typeof(ShowEffectOnPlayersEvent));
			networkEventList.Add(typeof(StartGameEvent));
			networkEventList.Add(typeof(TryInstantReviveEvent));
			networkEventList.Add(typeof(UpdateInputEvent));
			networkEventList.Add(typeof(WhoisNetworkIdEvent));
			networkEventList.Add(typeof(WrongVersionEvent));
			networkEventList.Add(typeof(AddPlayerStatProcessorEvent));
			networkEventList.Add(typeof(AddToLevelEvent));
			networkEventList.Add(typeof(AlternativePlayerEvent));
			networkEventList.Add(typeof(ChangePlayerEvent));
			networkEventList.Add(typeof(ClientSkillActivateEvent));
			networkEventList.Add(typeof(CreateNewPlayerEvent));
			networkEventList.Add(typeof(DeactivateSkillEvent));
			networkEventList.Add(typeof(EmoticonSentEvent));
			networkEventList.Add(typeof(ExecuteTriggerActionEvent));
			networkEventList.Add(typeof(GlobalNotificationMessageEvent));
			networkEventList.Add(typeof(MatchmakingSkillEvent));
			networkEventList.Add(typeof(NotificationMessageEvent));
			networkEventList.Add(typeof(OnDeathEvent));
			networkEventList.Add(typeof(PingEvent));
			networkEventList.Add(typeof(PlayerBoughtGoldEvent));
			networkEventList.Add(typeof(PlayerContributionEvent));
			networkEventList.Add(typeof(PlayerDiedInSuddenDeathEvent));
			networkEventList.Add(typeof(ProjectileHitEvent));
			networkEventList.Add(typeof(RemoveFromLevelEvent));
			networkEventList.Add(typeof(RemovePlayerEvent));
			networkEventList.Add(typeof(RemovePlayerStatProcessorEvent));
			networkEventList.Add(typeof(RemoveUnitEvent));
			networkEventList.Add(typeof(ResetWaveLevelsJungleCreepSpawnerEvent));
			networkEventList.Add(typeof(ResetWaveLevelsLaneCreepSpawnerEvent));
			networkEventList.Add(typeof(RootEvent));
			networkEventList.Add(typeof(SetClientModifierTickEvent));
			networkEventList.Add(typeof(SetPlayerGoldEvent));
			networkEventList.Add(typeof(SetPlayerItemsEvent));
			networkEventList.Add(typeof(ResetPlayerToLevelEvent));
			networkEventList.Add(typeof(SetPlayerSkillsEvent));
			networkEventList.Add(typeof(SetPlayerTeamEvent));
			networkEventList.Add(typeof(SetTargetUnitEvent));
			networkEventList.Add(typeof(ShootLaserEvent));
			networkEventList.Add(typeof(SilenceEvent));
			networkEventList.Add(typeof(SpawnEnemyFromLaneCreepSpawnerEvent));
			networkEventList.Add(typeof(SpawnTowerFromTowerSpawnerEvent));
			networkEventList.Add(typeof(StunEvent));
			networkEventList.Add(typeof(SwapAnimationEvent));
			networkEventList.Add(typeof(TakePointEvent));
			networkEventList.Add(typeof(TeleportEvent));
			networkEventList.Add(typeof(TryBuyItemEvent));
			networkEventList.Add(typeof(TryBuySkillEvent));
			networkEventList.Add(typeof(UnbalancedTeamsMessageEvent));
			networkEventList.Add(typeof(UnitReviveEvent));
			networkEventList.Add(typeof(UpdatePlayerCharacterDataEvent));
			networkEventList.Add(typeof(UpdatePlayerNetworkStateEvent));
			networkEventList.Add(typeof(UseSkillEvent));
			networkEventList.Add(typeof(XpBoostEvent));
			networkEventList.Add(typeof(ShootFireWaveEvent));
			networkEventList.Add(typeof(SpawnEnemyFromJungleCreepSpawnerEvent));
			networkEventList.Add(typeof(SpawnHealPlayerEntitySpawnerEvent));
			networkEventList.Add(typeof(TryBuyConsumableEvent));
			networkEventList.Add(typeof(ServerActivateSkillEvent));
			networkEventList.Add(typeof(ServerCancelSkillEvent));
			networkEventList.Add(typeof(ServerPrepareSkillEvent));
			networkEventList.Add(typeof(SpawnEntityEvent));
			
			// Use a type list to easily grow the network event set.
			eventTypeMap = new Type[networkEventList.Count];
			// Dictionary.Add throws on a repeated name, so listing a type twice makes the static
			// constructor fail and leaves the whole registry unusable.
			eventIndexMap = new Dictionary<string, int>();
			for(int i = 0; i < networkEventList.Count; ++i)
			{
				// Both maps are filled from the same index, so GetType(GetId(e)) gives back the
				// type of e for any registered event.
				eventTypeMap[i] = networkEventList[i];
				eventIndexMap.Add(ObjectHelper.GetName(networkEventList[i]), i);
			}
        }

        private static Type[] eventTypeMap;
        private static Dictionary<string, int> eventIndexMap;

        public static int GetId(BaseNetworkEvent data)
        {
            // The lookup is by type name rather than by Type, so the string from GetTypeName must
            // match the one GetName produced when the map was built.
            string name = ObjectHelper.GetTypeName(data);
            int id;
            if (!eventIndexMap.TryGetValue(name, out id))
            {
                // An unregistered event is logged, and -1 is returned instead of throwing, so
                // callers must check for -1 before writing the id.
                Log.Info(LogCategory.Network, 1, "Unregistered event: " + name + "! Forgot to add to EventRegistry?");
                return -1;
            }

            return id;
        }

        public static Type GetType(int id)
        {
            // Only ids past the end of the table are rejected, with a log entry and a null result.
            // For example, with 82 registered types, id 81 gives SpawnEntityEvent, while 82 gives
            // null.
            if (id >= eventTypeMap.Length)
            {
                Log.Info("Invalid event id: " + id);
                return null;
            }

            return eventTypeMap[id];
        }
    }
}
