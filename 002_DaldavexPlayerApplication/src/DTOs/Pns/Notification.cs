/*
 * Shape of a push notification: an outer Action plus an optional nested Data block carrying its
 * own action, a parameter string and a date.
 */
using System.Text.Json;

namespace Daldavex.Player.Application.DTOs.Pns;

public class Notification
{
    public string Action { get; set; } = string.Empty;
    public NotificationData? Data { get; set; }

    /// <summary>
    /// Nested payload. When Data is present, Params stays an opaque string and is not parsed here.
    /// </summary>
    public class NotificationData
    {
        public string Action { get; set; } = string.Empty;
        public string Params { get; set; } = string.Empty;
        public DateTime Date { get; set; }
    }
}
