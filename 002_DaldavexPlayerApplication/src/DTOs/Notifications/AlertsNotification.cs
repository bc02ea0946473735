namespace Daldavex.Player.Application.DTOs.Notifications;

/// <summary>
/// The alert flags shown by the player; NotificationsService keeps one instance and updates it.
/// </summary>
public class AlertsNotification
{
    public bool ServerActivityAlert { get; set; }
    public bool InternetActivityAlert { get; set; }
    public bool StorageAlert { get; set; }
}
