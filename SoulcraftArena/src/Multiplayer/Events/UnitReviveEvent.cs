/*
 * Carries one unit's network id so that clients can call ClientRevive on that unit; an id that
 * does not resolve is ignored.
 */
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities.Units;


namespace SoulcraftArena.Multiplayer.Events
{
	public class UnitReviveEvent : BaseNetworkWithIdEvent
	{

		public UnitReviveEvent()
		{
		}

		public UnitReviveEvent(BaseUnit setUnit)
		{
			// Logs every construction, including ones with a null unit, before registering.
			Log.Info(LogCategory.Golf, 5, "UnitRevive called for " + setUnit);

			if (setUnit != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(setUnit);
				NetworkIdList.Add(setUnit.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);

				if (unit != null)
				{
					unit.ClientRevive();
				}
			}
		}
	}
}
