/*
 * Notification carrying the settings collection after a resolution override change.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class OverwriteResolutionChangedEvent (SettingsCollection settings) : INotification
{
    public SettingsCollection Settings { get; } = settings;
}
