/*
 * Turns a visualization settings change into a VisualizationSettings object and raises the
 * settings notification service's event with it. Listeners subscribed to that service receive the
 * new flags.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class NotifyChangeInVisualizationEventHandler : INotificationHandler<VisualizationSettingsChangedEvent>
    {
        private readonly ISettingsNotificationService _settingsNotificationService;

        public NotifyChangeInVisualizationEventHandler(
            ISettingsNotificationService settingsNotificationService)
        {
            _settingsNotificationService = settingsNotificationService;
        }

        public ValueTask Handle(VisualizationSettingsChangedEvent notification, CancellationToken cancellationToken)
        {
            // The five boolean flags are positional: context menu, taskbar, notifications, startup
            // summary, then topmost. A change in order would assign values to the wrong options.
            var newSettings = new VisualizationSettings(notification.Settings.ShowContextMenu,
                notification.Settings.ShowInTaskBar, notification.Settings.ShowNotifications,
                notification.Settings.ShowStartupSummary, notification.Settings.TopMost);

            // The handler passes itself as the sender of the raised event.
            _settingsNotificationService.RaiseOnVisualizationSettingsChangedEvent(this, newSettings);
            return ValueTask.CompletedTask;
        }
    }
}
