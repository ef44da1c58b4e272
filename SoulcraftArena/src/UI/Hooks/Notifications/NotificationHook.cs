/*
 * Defines a UI hook whose constructor records the target element identifier, the triggering UI
 * event type and the callback to run.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Hooks;

namespace SoulcraftArena.UI.Hooks.Notifications
{
  class NotificationHook : BaseHook
  {
    public NotificationHook(HookEventTypes uiEvent, string hookTargetElement, OnActivatedEventHandler optionalExecutionCode)
    {
      TargetHookId = hookTargetElement;
      OnActivated = optionalExecutionCode;
      EventType = uiEvent;
    }
  }
}
