/*
 * Turns an overwrite-resolution settings change into an OverwriteResolutionSettings object and
 * raises the settings notification service's event with it. Listeners subscribed to that service
 * receive the new pivot, size and flag.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class NotifyChangeInOverwriteResolutionEventHandler : INotificationHandler<OverwriteResolutionChangedEvent>
    {
        private readonly ISettingsNotificationService _settingsNotificationService;

        public NotifyChangeInOverwriteResolutionEventHandler(
            ISettingsNotificationService settingsNotificationService)
        {
            _settingsNotificationService = settingsNotificationService;
        }

        public ValueTask Handle(OverwriteResolutionChangedEvent notification, CancellationToken cancellationToken)
        {
            // The constructor arguments go in the order pivot X, pivot Y, width, height, then the
            // overwrite flag. Swapping any of them would pass wrong values to listeners.
            var newSettings = new OverwriteResolutionSettings(notification.Settings.PivotX, notification.Settings.PivotY,
                notification.Settings.Width, notification.Settings.Height, notification.Settings.OverwriteResolution);

            // The handler passes itself as the sender of the raised event.
            _settingsNotificationService.RaiseOnOverwriteResolutionSettingsChangedEvent(this, newSettings);

            return ValueTask.CompletedTask;
        }
    }
}
