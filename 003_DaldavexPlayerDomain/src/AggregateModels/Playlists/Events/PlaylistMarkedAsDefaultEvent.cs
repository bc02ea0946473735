/*
 * Mediator notification carrying the Playlist instance that was marked as the default.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Playlists.Events;

public class PlaylistMarkedAsDefaultEvent : INotification
{
    public PlaylistMarkedAsDefaultEvent(Playlist playlist)
    {
        Playlist = playlist;
    }

    public Playlist Playlist { get; }
}
