/*
 * Starts a scheduled playlist. It fetches the playlist by its string id, validates its multimedia,
 * and then raises the playlist-changed event on the playback service.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledPlaylists;

internal class StartScheduledPlaylistCommandHandler(
    IPlaylistsRepository playlistsRepository,
    IPlaybackService playbackService,
    IValidateMultimediaService validateMultimediaService) :
    IRequestHandler<StartScheduledPlaylistCommand>
{
    public async ValueTask<Unit> Handle(StartScheduledPlaylistCommand request, CancellationToken cancellationToken)
    {
        var playlist = playlistsRepository.GetSingleById(request.PlaylistId);
        // A missing playlist ends the request quietly, with no event and no error.
        if (playlist is null)
        {
            return Unit.Value;
        }
        
        await validateMultimediaService.ValidateAsync(playlist.Multimedia);

        playbackService.RaisePlaylistChangedEvent(this, playlist);

        return Unit.Value;
    }
}
