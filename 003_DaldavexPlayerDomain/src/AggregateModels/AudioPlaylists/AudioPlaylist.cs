/*
 * Aggregate root for an audio playlist. It keeps item and multimedia sequences, a name, a volume,
 * a version and a default flag. It queues domain events through the Entity base when its media set
 * changes or when it becomes the default. Callers build it with the two ids only, then fill in the
 * rest through Update, UpdateVersion, SetItems and SetMultimedia.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists.Events;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Events;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.AudioPlaylists;

public class AudioPlaylist:Entity, IAggregateRoot
{
    /// <summary>
    /// Starts empty, so reads made before SetItems or SetMultimedia enumerate nothing instead of
    /// hitting null.
    /// </summary>
    public IEnumerable<AudioItem> Items { get; private set; } = Array.Empty<AudioItem>();
    public IEnumerable<MediaResource> Multimedia { get; private set; } = Array.Empty<MediaResource>();
    
    protected AudioPlaylist()
    {
    }

    /// <summary>
    /// Name and Version stay null until Update and UpdateVersion are called.
    /// </summary>
    public AudioPlaylist(int playlistId, int publicId)
    {
        PlaylistId = playlistId;
        PublicId = publicId;
    }

    public int PlaylistId { get; private set; }
    public string Name { get; private set; }
    public int Volume { get; private set; }
    public int PublicId { get; private set; }
    public string Version { get; private set; }
    public bool Default { get; private set; }

    public void Update(string name, int volume)
    {
        Name = name;
        Volume = volume;
    }

    public void SetItems(IEnumerable<AudioItem> items)
    {
        Items = items;
    }

    public void SetMultimedia(IEnumerable<MediaResource> multimedia)
    {
        Multimedia = multimedia;
        AddDomainEventByType(new MediaResourcesChangedEvent(Multimedia));
    }

    public void UpdateVersion(string version)
    {
        Version = version;
    }

    public void MarkAsDefault()
    {
        Default = true;
        // The event carries the aggregate itself; UnmarkAsDefault raises no matching event, so
        // only gaining default status is announced.
        AddDomainEvent(new AudioPlaylistMarkedAsDefaultEvent(this));
    }

    public void UnmarkAsDefault()
    {
        Default = false;
    }
}
