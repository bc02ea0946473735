/*
 * After registration completes, picks the audio playlist to play now: the one scheduled for the
 * current UTC time, or else the default playlist. Its multimedia is validated first, and then the
 * playback service is told the playlist changed, with this handler as sender.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

public class StartAudioPlaylistAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IAudioPlaylistsRepository audioPlaylistsRepository;
    private readonly IValidateMultimediaService validateMultimediaService;
    private readonly IAudioPlaybackService audioPlaybackService;
    private readonly IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository;

    public StartAudioPlaylistAfterRegistrationEventHandler(
        IAudioPlaylistsRepository audioPlaylistsRepository,
        IValidateMultimediaService validateMultimediaService,
        IAudioPlaybackService audioPlaybackService,
        IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository)
    {
        this.audioPlaylistsRepository = audioPlaylistsRepository;
        this.validateMultimediaService = validateMultimediaService;
        this.audioPlaybackService = audioPlaybackService;
        this.scheduledAudioPlaylistsRepository = scheduledAudioPlaylistsRepository;
    }

    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        AudioPlaylist? currentAudioPlaylist = this.GetCurrentAudioPlaylist();
        // With neither a scheduled nor a default playlist there is nothing to start, so no event
        // is raised.
        if (currentAudioPlaylist is null)
        {
            return;
        }

        // Awaited before the event is raised, so playback starts only after validation has
        // finished with the playlist's media.
        await this.validateMultimediaService.ValidateAsync(currentAudioPlaylist.Multimedia);

        this.audioPlaybackService.RaiseAudioPlaylistChangedEvent(this, currentAudioPlaylist);
    }

    private AudioPlaylist? GetCurrentAudioPlaylist()
    {
        ScheduledAudioPlaylist? scheduledAudioPlaylist = this.scheduledAudioPlaylistsRepository.GetSingle(
            new CurrentScheduledAudioPlaylistSpecification(DateTime.UtcNow));

        // No schedule matches the current time, so fall back to the playlist flagged Default.
        if (scheduledAudioPlaylist == null)
        {
            return this.audioPlaylistsRepository.GetSingle(playlist => playlist.Default);
        }

        // Resolves the scheduled entry's playlist id to the playlist itself.
        return this.audioPlaylistsRepository.GetSingleById(scheduledAudioPlaylist.PlaylistId);
    }
}
