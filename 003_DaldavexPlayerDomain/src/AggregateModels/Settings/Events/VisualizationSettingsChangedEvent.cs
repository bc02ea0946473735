/*
 * Notification carrying the settings collection after a visualization change.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class VisualizationSettingsChangedEvent (SettingsCollection settings) : INotification
{
    public SettingsCollection Settings { get; } = settings;
}
