/*
 * Starts a scheduled audio playlist. It looks the playlist up by id, validates its multimedia, and
 * then raises the playlist-changed event on the audio playback service.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledAudioPlaylists;

internal class StartScheduledAudioPlaylistCommandHandler(
    IAudioPlaylistsRepository audioPlaylistsRepository,
    IAudioPlaybackService audioPlaybackService,
    IValidateMultimediaService validateMultimediaService) :
    IRequestHandler<StartScheduledAudioPlaylistCommand>
{
    public async ValueTask<Unit> Handle(StartScheduledAudioPlaylistCommand request, CancellationToken cancellationToken)
    {
        var audioPlaylist = audioPlaylistsRepository.GetSingleById(request.PlaylistId);
        // An unknown id is ignored: no event is raised and the caller gets no error.
        if (audioPlaylist is null)
        {
            return Unit.Value;
        }
        
        await validateMultimediaService.ValidateAsync(audioPlaylist.Multimedia);

        audioPlaybackService.RaiseAudioPlaylistChangedEvent(this, audioPlaylist);

        return Unit.Value;
    }
}
