/*
 * Notification carrying the whole settings collection after an update-window change.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class AutoUpdateWindowsChangedEvent(SettingsCollection settingsCollection) : INotification
{
    public SettingsCollection SettingsCollection { get; } = settingsCollection;
}
