/*
 * Reports a unit's death to clients as a list of one or two network ids, victim first and optional
 * killer second, and replays the death there through OnDeathDirect.
 */
using SoulcraftArena.Entities.Units;


namespace SoulcraftArena.Multiplayer.Events
{
	public class OnDeathEvent : BaseNetworkWithIdEvent
	{
		private BaseUnit unitToKill;
		private BaseUnit killerUnit;

		public OnDeathEvent() : this(null) { }

		public OnDeathEvent(BaseUnit unitToKill)
		{
			this.unitToKill = unitToKill;

			if (unitToKill != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(unitToKill);
				NetworkIdList.Add(unitToKill.NetworkId);
			}
		}

		public OnDeathEvent(BaseUnit unitToKill, BaseUnit killerUnit)
		{
			this.unitToKill = unitToKill;

			if (unitToKill != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(unitToKill);
				NetworkIdList.Add(unitToKill.NetworkId);
			}

			this.killerUnit = killerUnit;

			if (killerUnit != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(killerUnit);
				NetworkIdList.Add(killerUnit.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				unitToKill = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);
				// Cleared first, so a one-id event means no killer rather than whatever this
				// instance held before.
				killerUnit = null;

				if (NetworkIdList.Count > 1)
				{
					killerUnit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[1]);
				}

				if (unitToKill != null)
				{
					// A fresh default Damage is passed, since no damage data travels with the
					// event.
					unitToKill.OnDeathDirect(killerUnit, new Engine.Damage(), false);
				}
			}
		}
	}
}
