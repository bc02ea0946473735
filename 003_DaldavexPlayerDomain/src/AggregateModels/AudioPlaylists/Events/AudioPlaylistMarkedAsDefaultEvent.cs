/*
 * Mediator notification queued by AudioPlaylist.MarkAsDefault, carrying the playlist that became
 * the default.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.AudioPlaylists.Events;

public class AudioPlaylistMarkedAsDefaultEvent : INotification
{
    public AudioPlaylistMarkedAsDefaultEvent(AudioPlaylist audioPlaylist)
    {
        AudioPlaylist = audioPlaylist;
    }

    public AudioPlaylist AudioPlaylist { get; }
}
