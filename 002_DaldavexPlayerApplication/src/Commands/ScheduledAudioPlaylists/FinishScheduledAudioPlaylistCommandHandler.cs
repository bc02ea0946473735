/*
 * Ends a scheduled audio playlist by first checking whether a scheduled audio playlist still
 * applies and, if none does, switching to the default audio playlist or stopping playback. The
 * chosen playlist's multimedia is validated before the playback service is told about the change.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledAudioPlaylists;

internal class FinishScheduledAudioPlaylistCommandHandler(
    IAudioPlaylistsRepository audioPlaylistsRepository,
    IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository,
    IAudioPlaybackService audioPlaybackService,
    IValidateMultimediaService validateMultimediaService) :
    IRequestHandler<FinishScheduledAudioPlaylistCommand>
{
    public async ValueTask<Unit> Handle(FinishScheduledAudioPlaylistCommand request, CancellationToken cancellationToken)
    {
        // The check looks five seconds ahead of now. A schedule that matches at that moment wins,
        // and this handler leaves playback to it.
        var specification = new CurrentScheduledAudioPlaylistSpecification(DateTime.UtcNow.AddSeconds(5));
        if (scheduledAudioPlaylistsRepository.Exists(specification))
        {
            return Unit.Value;
        }

        // If no playlist is flagged Default, the else branch stops audio playback instead.
        var defaultAudioPlaylist = audioPlaylistsRepository.GetSingle(playlist => playlist.Default);
        if (defaultAudioPlaylist is not null)
        {
            // Validation is awaited first, so the change event fires only after it completes; an
            // exception thrown here skips the event.
            await validateMultimediaService.ValidateAsync(defaultAudioPlaylist.Multimedia);
            
            audioPlaybackService.RaiseAudioPlaylistChangedEvent(this, defaultAudioPlaylist);
        }
        else
        {
            audioPlaybackService.RaiseStopPlaybackExecutedEvent(this);
        }

        return Unit.Value;
    }
}
