namespace Daldavex.Player.Application.DTOs.Api.Notifications;

public partial class NotificationRequest
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationRequest"/> class.
    /// </summary>
    /// <param name="notificationId">The notification identifier sent to the server.</param>
    /// <param name="eventId">The identifier of the event in string format.</param>
    /// <param name="date">The date when the event happened in string format.</param>
    /// <param name="parameters">The collection of parameters with which the notification was registered.</param>
    public NotificationRequest(string notificationId, string eventId, string date, Dictionary<string, string>? parameters)
    {
        NotificationId = notificationId;
        EventId = eventId;
        EventDate = date;
        EventParams = parameters;
    }
}
