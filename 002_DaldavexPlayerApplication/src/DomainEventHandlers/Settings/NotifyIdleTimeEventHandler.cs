/*
 * Forwards each idle-time change from the settings domain to the playback service, passing the new
 * idle time and the handler itself as sender, then completes synchronously without awaiting
 * anything.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings;

internal class NotifyIdleTimeEventHandler(IPlaybackService playbackService) : INotificationHandler<IdleTimeChangedEvent>
{
    private readonly IPlaybackService _playbackService = playbackService;

    public ValueTask Handle(IdleTimeChangedEvent notification, CancellationToken cancellationToken)
    {
        _playbackService.RaiseIdleTimeChangedEvent(this, notification.IdleTime);

        return ValueTask.CompletedTask;
    }
}
