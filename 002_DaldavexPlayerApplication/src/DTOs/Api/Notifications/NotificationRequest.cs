using System.Globalization;

namespace Daldavex.Player.Application.DTOs.Api.Notifications;

/// <summary>
/// Describes the request to publish a notification to the server.
/// Contains the details of the event generated.
/// </summary>
public partial class NotificationRequest
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationRequest"/> class.
    /// </summary>
    /// <param name="eventId">The identifier of the event in string format.</param>
    public NotificationRequest(string eventId) : this(
        Guid.NewGuid().ToString().Replace("-", ""),
        eventId,
        DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture),
        null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationRequest"/> class.
    /// </summary>
    /// <param name="eventId">The identifier of the event in string format.</param>
    /// <param name="parameters">The collection of parameters with which the notification was registered.</param>
    public NotificationRequest(string eventId, Dictionary<string, string>? parameters) : this(
        Guid.NewGuid().ToString().Replace("-", ""),
        eventId,
        DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture),
        parameters)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationRequest"/> class.
    /// </summary>
    /// <param name="eventId">The identifier of the event in string format.</param>
    /// <param name="date">The date when the event happened in string format.</param>
    /// <param name="parameters">The collection of parameters with which the notification was registered.</param>
    public NotificationRequest(string eventId, string date, Dictionary<string, string>? parameters) : this(
        Guid.NewGuid().ToString().Replace("-", ""),
        eventId,
        date,
        parameters)
    {
    }

    /// <summary>
    /// Gets the notification identifier when notifying a notification to the server.
    /// </summary>
    public string NotificationId { get; private set; }

    /// <summary>
    /// Gets the identifier registered with the notification.
    /// </summary>
    public string EventId { get; private set; }

    /// <summary>
    /// Gets the date when the notification was registered.
    /// </summary>
    public string EventDate { get; private set; }

    /// <summary>
    /// Gets or sets the collection of parameters registered with the notification.
    /// </summary>
    public Dictionary<string, string>? EventParams { get; set; }
}
