/// <summary>
/// Hands game events on to whoever listens.
/// </summary>
public class NotificationsManager : Singleton<NotificationsManager>
{
    public delegate void OnNotification(GlobalData.Notification notification, GlobalData.GAME_EVENTS gameEvent);
    public event OnNotification NotificationPosted;

    public void PostNotification(GlobalData.Notification notification, GlobalData.GAME_EVENTS gameEvent)
    {
        NotificationPosted?.Invoke(notification, gameEvent);
    }
}
