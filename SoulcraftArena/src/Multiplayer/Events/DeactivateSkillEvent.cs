/*
 * Carries one active skill's network id so that clients can look the skill up and deactivate it,
 * passing false to Deactivate.
 */
using SoulcraftArena.Skills;


namespace SoulcraftArena.Multiplayer.Events
{
	public class DeactivateSkillEvent : BaseNetworkWithIdEvent
	{
		private ActiveSkill skillToDeactivate;

		public DeactivateSkillEvent() : this(null) { }

		public DeactivateSkillEvent(ActiveSkill skillToDeactivate)
		{
			this.skillToDeactivate = skillToDeactivate;

			if (skillToDeactivate != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(skillToDeactivate);
				NetworkIdList.Add(skillToDeactivate.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				// Index 0 holds the id added in the constructor; an id the object manager cannot
				// resolve leaves the event without effect.
				skillToDeactivate = MultiplayerSystem.Instance.ObjectManager.Get<ActiveSkill>(NetworkIdList[0]);

				if (skillToDeactivate != null)
				{
					skillToDeactivate.Deactivate(false);
				}
			}
		}
	}
}
