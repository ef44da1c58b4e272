/*
 * Service that displays a notification built from a plain text string.
 */
namespace SoulcraftArena.Notifications
{
    public interface INotificationService
    {
        void ShowNotification(string text);
    }
}
