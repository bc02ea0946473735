/*
 * Notification carrying the newly created scheduled playlist to its handlers.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Events;

public class ScheduledPlaylistCreatedEvent (ScheduledPlaylist scheduledPlaylist) : INotification
{
    public ScheduledPlaylist ScheduledPlaylist { get; } = scheduledPlaylist;
}
