/*
 * Mediator notification queued by AudioPlaylist.SetMultimedia, carrying the same multimedia
 * sequence the playlist now holds.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Playlists.Events;

public class MediaResourcesChangedEvent : INotification
{
    public MediaResourcesChangedEvent(IEnumerable<MediaResource> multimedia)
    {
        Multimedia = multimedia;
    }

    public IEnumerable<MediaResource> Multimedia { get; }
}
