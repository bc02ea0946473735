/*
 * Notification carrying the newly created scheduled audio playlist to its handlers.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Events;

public class ScheduledAudioPlaylistCreatedEvent (ScheduledAudioPlaylist scheduledAudioPlaylist) : INotification
{
    public ScheduledAudioPlaylist ScheduledAudioPlaylist { get; } = scheduledAudioPlaylist;
}
