/*
 * Notification carrying two logging switches: one for content events and one for user events.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class StatEventsLoggingChangedEvent (bool contentEventsLoggingEnabled, bool userEventsLogging) : INotification
{
    public bool ContentEventsLoggingEnabled { get; } = contentEventsLoggingEnabled;
    public bool UserEventsLogging { get; } = userEventsLogging;
}
