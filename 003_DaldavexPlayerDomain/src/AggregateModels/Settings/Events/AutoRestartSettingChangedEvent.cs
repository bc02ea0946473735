/*
 * Notification carrying the whole settings collection when auto-restart changes.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;


public class AutoRestartSettingChangedEvent (SettingsCollection settingsCollection) : INotification
{
    public SettingsCollection SettingsCollection { get; } = settingsCollection;
}
