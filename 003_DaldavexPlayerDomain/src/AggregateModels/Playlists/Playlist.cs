/*
 * Aggregate root for a playlist: its identity, layout settings, templates, items and the media and
 * web apps it needs. Every setter replaces its value wholesale rather than merging. SetMultimedia,
 * SetWebApps and MarkAsDefault also queue domain events through the Entity base. Items has no
 * initializer and is null until SetItems runs, while Multimedia and WebApps start as empty lists.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists.Events;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Playlists;

public class Playlist : Entity, IAggregateRoot
{
    protected Playlist ()
    {
    }

    public Playlist (string playlistId, string name, int publicId)
    {
        PlaylistId = playlistId;
        Name = name;
        PublicId = publicId;
    }
    
    public string PlaylistId { get; private set; }
    public string Name { get; private set; }
    public int PublicId { get; private set; }
    /// <summary>
    /// Starts as an empty string rather than null, so a new playlist reports an empty version
    /// before UpdateVersion is called.
    /// </summary>
    public string Version { get; private set; } = string.Empty;
    public int Height { get; private set; }
    public int Width { get; private set; }
    public string BackgroundColor { get; private set; }
    public string Stretch { get; private set; }
    public bool Interactive { get; private set; }
    public int Volume { get; private set; }
    public bool Default { get; private set; }
    public Template ParentTemplate { get; private set; }
    public Template MenuTemplate { get; private set; }
    public List<Item> Items { get; private set; }
    public List<MediaResource> Multimedia { get; private set; } = [];
    public List<WebAppReference> WebApps { get; private set; } = [];
    
    public void UpdateVersion (string version)
    {
        Version = version;
    }

    /// <summary>
    /// Overwrites all six layout values at once; any value left out of the arguments cannot be
    /// kept.
    /// </summary>
    public void Update (string backgroundColor, string stretch, bool interactive, int volume, int height, int width)
    {
        BackgroundColor = backgroundColor;
        Stretch = stretch;
        Interactive = interactive;
        Volume = volume;
        Height = height;
        Width = width;
    }

    public void SetItems (List<Item> items)
    {
        Items = items;
    }

    public void SetParentTemplate (Template template)
    {
        ParentTemplate = template;
    }

    public void SetMenuTemplate (Template template)
    {
        MenuTemplate = template;
    }

    /// <summary>
    /// Queues a new event on every call, even when the list content is unchanged, so repeated calls
    /// raise repeated notifications.
    /// </summary>
    public void SetMultimedia (List<MediaResource> mediaResources)
    {
        Multimedia = mediaResources;
        AddDomainEvent (new MediaResourcesChangedEvent(Multimedia));
    }

    public void SetWebApps (List<WebAppReference> webApps)
    {
        WebApps = webApps;
        AddDomainEvent (new WebAppResourcesChangedEvent(WebApps));
    }

    /// <summary>
    /// Raises the event on every call, even when Default is already true. UnmarkAsDefault only
    /// clears the flag and raises nothing.
    /// </summary>
    public void MarkAsDefault ()
    {
        Default = true;
        AddDomainEvent (new PlaylistMarkedAsDefaultEvent(this));
    }

    public void UnmarkAsDefault ()
    {
        Default = false;
    }
}
