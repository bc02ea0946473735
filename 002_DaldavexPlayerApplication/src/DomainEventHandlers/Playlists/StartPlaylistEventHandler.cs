/*
 * Announces a playlist as the current one when it is marked as default, unless a different
 * playlist is scheduled for now. The handler finds the current schedule through a specification
 * built from the current UTC time.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Playlists.Events;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Playlists;

public class StartPlaylistEventHandler(IPlaybackService playbackService, IScheduledPlaylistsRepository scheduledPlaylistsRepository) : INotificationHandler<PlaylistMarkedAsDefaultEvent>
{
    private readonly IPlaybackService _playbackService = playbackService;
    private readonly IScheduledPlaylistsRepository _scheduledPlaylistsRepository = scheduledPlaylistsRepository;

    public ValueTask Handle(PlaylistMarkedAsDefaultEvent notification, CancellationToken cancellationToken)
    {
        var scheduledPlaylist = _scheduledPlaylistsRepository.GetSingle(new CurrentScheduledPlaylistSpecification(DateTime.UtcNow));
        // With no current schedule, or a schedule for this same playlist id, the change event is
        // raised; a schedule for another playlist leaves playback untouched.
        if (scheduledPlaylist is null || scheduledPlaylist.PlaylistId == notification.Playlist.PlaylistId)
        {
            _playbackService.RaisePlaylistChangedEvent(this, notification.Playlist);
        }

        return ValueTask.CompletedTask;
    }
}
