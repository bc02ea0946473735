/*
 * After registration completes, finds the playlist that should be on screen now, the one scheduled
 * for the current UTC time or otherwise the default, validates its multimedia and raises the
 * playback service's playlist-changed event.
 */
using Daldavex.Player.Application.Services;
using Mediator;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Application.Events.Registration;

internal class StartPlaylistAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IPlaylistsRepository playlistsRepository;
    private readonly IValidateMultimediaService validateMultimediaService;
    private readonly IPlaybackService playbackService;
    private readonly IScheduledPlaylistsRepository scheduledPlaylistsRepository;

    public StartPlaylistAfterRegistrationEventHandler(
        IPlaylistsRepository playlistsRepository,
        IValidateMultimediaService validateMultimediaService,
        IPlaybackService playbackService,
        IScheduledPlaylistsRepository scheduledPlaylistsRepository)
    {
        this.playlistsRepository = playlistsRepository;
        this.validateMultimediaService = validateMultimediaService;
        this.playbackService = playbackService;
        this.scheduledPlaylistsRepository = scheduledPlaylistsRepository;
    }

    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        Playlist? currentPlaylist = this.GetCurrentPlaylist();
        // No scheduled and no default playlist means nothing to play, so the event is skipped.
        if (currentPlaylist is null)
        {
            return;
        }

        // Validation is awaited so the change event is raised only once the media check has
        // finished.
        await this.validateMultimediaService.ValidateAsync(currentPlaylist.Multimedia);

        playbackService.RaisePlaylistChangedEvent(this, currentPlaylist);
    }

    private Playlist? GetCurrentPlaylist()
    {
        // The schedule is matched against UTC now, and a match wins over the default playlist.
        ScheduledPlaylist? scheduledPlaylist = scheduledPlaylistsRepository.GetSingle(new CurrentScheduledPlaylistSpecification(DateTime.UtcNow));
        if (scheduledPlaylist == null)
        {
            return playlistsRepository.GetSingle(playlist => playlist.Default);
        }

        // Looks up the playlist the schedule entry points to by its id.
        return playlistsRepository.GetSingleById(scheduledPlaylist.PlaylistId);
    }
}
