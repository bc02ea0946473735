/*
 * When a playlist's web app resources change, passes the event's web apps to the web app
 * validation service and awaits it, so a validation exception reaches the publisher.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Playlists.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Playlists;

public class CheckPendingWebAppsEventHandler(IValidateWebAppsService validateWebAppsService) : INotificationHandler<WebAppResourcesChangedEvent>
{
    private readonly IValidateWebAppsService _validateWebAppsService = validateWebAppsService;

    public async ValueTask Handle(WebAppResourcesChangedEvent notification, CancellationToken cancellationToken)
    {
        await _validateWebAppsService.ValidateAsync(notification.WebApps);
    }
}
