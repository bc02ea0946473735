/*
 * Notification carrying the new idle time value.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class IdleTimeChangedEvent(int idleTime) : INotification
{
    public int IdleTime { get; } = idleTime;
}
