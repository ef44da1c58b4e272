/*
 * On clients, resolves an entity from the single network id this event carries, attaches it to the
 * root scene level and, while a loading scene is showing, reports one more finished loading event
 * to it. On the sending side the constructor registers the entity and stores its id.
 */
using SoulcraftArena.Entities;
using SoulcraftArena.UI.Scenes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class AddToLevelEvent : BaseNetworkWithIdEvent
	{
		private BaseEntity entityToAdd;

		/// <summary>
		/// Only this constructor marks the event as a loading event; the one taking an entity
		/// leaves the base default of false.
		/// </summary>
		public AddToLevelEvent() : this(null)
		{
			IsLoadingEvent = true;
		}

		public AddToLevelEvent(BaseEntity entityToAdd)
		{

			this.entityToAdd = entityToAdd;

			if(entityToAdd != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(entityToAdd);
				NetworkIdList.Add(entityToAdd.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				entityToAdd = MultiplayerSystem.Instance.ObjectManager.Get<BaseEntity>(NetworkIdList[0]);

				if (entityToAdd != null)
				{
					var level = Program.RootScene.Level;

					if (level != null)
					{
						entityToAdd.ParentLevel = level;
						level.Add(entityToAdd);

						//ok, ugly because of circulat refernces
						var loadingScene = (Program.OverrideScene as LoadingScene);
						if (loadingScene != null)
						{
							loadingScene.AddLoadingEvent();
						}

					}
					else
					{
						Delta.Utilities.Helpers.Log.Info("Warning, unable to add entitiy" + entityToAdd + " with id " + entityToAdd.NetworkId);
					}
				}
				else
				{
					Delta.Utilities.Helpers.Log.Info("Unable to retrieve object with id " + NetworkIdList[0]);
				}
			}
		}
	}
}
