/*
 * Ends a scheduled playlist when no scheduled playlist matches five seconds ahead. In that case it
 * switches to the default playlist after validating its multimedia, or raises the empty-playlist
 * event when there is no default.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledPlaylists;

internal class FinishScheduledPlaylistCommandHandler(
    IPlaylistsRepository playlistsRepository,
    IScheduledPlaylistsRepository scheduledPlaylistsRepository,
    IPlaybackService playbackService,
    IValidateMultimediaService validateMultimediaService) :
    IRequestHandler<FinishScheduledPlaylistCommand>
{
    public async ValueTask<Unit> Handle(FinishScheduledPlaylistCommand request, CancellationToken cancellationToken)
    {
        // The five-second look-ahead lets a schedule that is about to begin keep control, so
        // playback does not briefly switch to the default.
        var specification = new CurrentScheduledPlaylistSpecification(DateTime.UtcNow.AddSeconds(5));
        if (scheduledPlaylistsRepository.Exists(specification))
        {
            return Unit.Value;
        }

        var defaultPlaylist = playlistsRepository.GetSingle(playlist => playlist.Default);
        if (defaultPlaylist is not null)
        {
            await validateMultimediaService.ValidateAsync(defaultPlaylist.Multimedia);
            
            playbackService.RaisePlaylistChangedEvent(this, defaultPlaylist);
        }
        else
        {
            // With no default playlist, listeners get an empty-playlist change instead of a stop
            // event.
            playbackService.RaiseEmptyPlaylistChangedEvent(this);
        }

        return Unit.Value;
    }
}
