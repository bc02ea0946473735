/*
 * Announces an audio playlist as the current one when it is marked as default, unless a different
 * audio playlist is scheduled for now. The handler asks the scheduled audio playlists repository
 * for an entry using a specification built from the current UTC time.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists.Events;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.AudioPlaylists
{
    internal class StartAudioPlaylistEventHandler(IAudioPlaybackService audioPlaybackService, IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository) : INotificationHandler<AudioPlaylistMarkedAsDefaultEvent>
    {
        private readonly IAudioPlaybackService _audioPlaybackService = audioPlaybackService;
        private readonly IScheduledAudioPlaylistsRepository _scheduledAudioPlaylistsRepository = scheduledAudioPlaylistsRepository;

        public ValueTask Handle(AudioPlaylistMarkedAsDefaultEvent notification, CancellationToken cancellationToken)
        {
            var scheduledAudioPlaylist = _scheduledAudioPlaylistsRepository.GetSingle(new CurrentScheduledAudioPlaylistSpecification(DateTime.UtcNow));
            // A schedule in force wins over the default. With no current schedule, or a schedule
            // for this same playlist id, the change event is raised; a schedule for another
            // playlist makes the handler do nothing.
            if (scheduledAudioPlaylist is null || scheduledAudioPlaylist.PlaylistId == notification.AudioPlaylist.PlaylistId)
            {
                _audioPlaybackService.RaiseAudioPlaylistChangedEvent(this, notification.AudioPlaylist);
            }

            return ValueTask.CompletedTask;
        }
    }
}
