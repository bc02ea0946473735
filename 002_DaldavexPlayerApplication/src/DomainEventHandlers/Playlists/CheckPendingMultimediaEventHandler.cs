/*
 * When a playlist's media resources change, passes the event's multimedia to the multimedia
 * validation service and awaits it, so a validation exception reaches the publisher.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Playlists.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Playlists;

public class CheckPendingMultimediaEventHandler(IValidateMultimediaService validateMultimediaService) : INotificationHandler<MediaResourcesChangedEvent>
{
    private readonly IValidateMultimediaService _validateMultimediaService = validateMultimediaService;

    public async ValueTask Handle(MediaResourcesChangedEvent notification, CancellationToken cancellationToken)
    {
        await _validateMultimediaService.ValidateAsync(notification.Multimedia);
    }
}
