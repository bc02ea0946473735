/*
 * Forwards a change of custom settings to the web apps service, passing both the previous and the
 * new values so the service can act on the difference.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class CustomSettingsChangedEventHandler : INotificationHandler<CustomSettingsChangedEvent>
    {
        private readonly IWebAppsService _webAppsService;

        public CustomSettingsChangedEventHandler(IWebAppsService webAppsService)
        {
            _webAppsService = webAppsService;
        }

        public ValueTask Handle(CustomSettingsChangedEvent notification, CancellationToken cancellationToken)
        {
            // Both values are passed together, and their order, previous first and new second,
            // must match the service's parameters.
            _webAppsService.StartWebAppFromCustomSettings(notification.PreviousCustomSettings,
                notification.NewCustomSettings);
            return ValueTask.CompletedTask;
        }
    }
}
