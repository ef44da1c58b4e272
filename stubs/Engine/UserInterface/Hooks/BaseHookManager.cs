// Stand-in for the Delta engine's UI hooks: callbacks run when a registered element raises an event.
using System.Collections.Generic;
using Delta.UserInterface.Base;

namespace Delta.UserInterface.Hooks
{
	public enum HookEventTypes
	{
		PageActivation,
		PopUpActivation,
		PopupOpened,
		PopupUpdated,
		Close,
	}

	/// <summary>
	/// Returns true when a one-off hook is done; permanent hooks stay either way.
	/// </summary>
	public delegate bool OnActivatedEventHandler(BaseElement element);

	public class BaseHook
	{
		public string TargetHookId { get; set; }
		public OnActivatedEventHandler OnActivated { get; set; }
		public HookEventTypes EventType { get; set; }
	}

	public class BaseHookManager
	{
		private readonly Dictionary<BaseElement, string> elementIds = new Dictionary<BaseElement, string>();
		private readonly List<BaseHook> permanentHooks = new List<BaseHook>();

		public void RegisterElement(string hookId, BaseElement element)
		{
			elementIds[element] = hookId;
		}

		public void UnregisterElement(BaseElement element)
		{
			elementIds.Remove(element);
		}

		public void AddPermanentHook(HookEventTypes eventType, BaseHook hook)
		{
			hook.EventType = eventType;
			permanentHooks.Add(hook);
		}

		/// <summary>
		/// Nothing adds one-off hooks, so there are none to drop.
		/// </summary>
		public void ClearActiveHooks()
		{
		}

		/// <summary>
		/// Runs every hook of this event type aimed at the element's hook id (its registered id,
		/// else its identifier).
		/// </summary>
		public void ProcessEvent(HookEventTypes eventType, BaseElement element)
		{
			string id;
			if (element == null || !elementIds.TryGetValue(element, out id))
			{
				id = element == null ? null : element.Identifier;
			}
			foreach (BaseHook hook in permanentHooks.ToArray())
			{
				if (hook.EventType == eventType && hook.TargetHookId == id && hook.OnActivated != null)
				{
					hook.OnActivated(element);
				}
			}
		}
	}
}
