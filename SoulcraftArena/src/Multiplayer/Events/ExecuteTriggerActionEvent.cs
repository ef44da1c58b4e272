/*
 * Runs a trigger action, found by its network id, against the root scene level with true as the
 * second argument.
 */
using SoulcraftArena.Entities.Trigger;


namespace SoulcraftArena.Multiplayer.Events
{
	public class ExecuteTriggerActionEvent : BaseNetworkWithIdEvent
	{
		private TriggerAction actionToExecute;

		public ExecuteTriggerActionEvent() : this(null) { }

		public ExecuteTriggerActionEvent(TriggerAction actionToExecute)
		{
			// Registration and the id happen only when the event is built on a client; elsewhere
			// the id list stays empty.
			if (MultiplayerSystem.IsClient)
			{
				this.actionToExecute = actionToExecute;

				if (actionToExecute != null)
				{
					MultiplayerSystem.Instance.ObjectManager.Register(actionToExecute);
					NetworkIdList.Add(actionToExecute.NetworkId);
				}
			}

		}

		public override void Execute()
		{
			actionToExecute = MultiplayerSystem.Instance.ObjectManager.Get<TriggerAction>(NetworkIdList[0]);

			if (actionToExecute != null)
			{
				actionToExecute.Execute(Program.RootScene.Level, true);
			}
		}
	}
}
