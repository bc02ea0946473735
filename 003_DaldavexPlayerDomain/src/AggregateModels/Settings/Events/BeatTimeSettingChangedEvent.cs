/*
 * Notification carrying the new beat time value.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class BeatTimeSettingChangedEvent(int beatTime) : INotification
{
    public int BeatTime { get; } = beatTime;
}
