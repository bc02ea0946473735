/*
 * Notification carrying the new auto-launch flag.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class AutoLaunchSettingChangedEvent(bool autoLaunch) : INotification
{
    public bool AutoLaunch { get; } = autoLaunch;
}
