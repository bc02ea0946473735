namespace Daldavex.Player.Application.DTOs.Api.Playlists;

/// <summary>
/// Describes the response containing the playlists retrieved from the server.
/// </summary>
public class PlaylistResponse
{
    /// <summary>
    /// Gets or sets the identifier of the playlist, which is irrelevant for the UI.
    /// </summary>
    public string PlaylistId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the version of the playlist persisted in the server.
    /// </summary>
    public string Version { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the identifier of the playlist displayed in the UI, which is different from the ID to avoid duplication.
    /// </summary>
    public int PublicId { get; set; }

    /// <summary>
    /// Gets or sets the name of the playlist.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// The members from here on are filled only when the server sends them, and have no defaults.
    /// </summary>
    public string BackgroundColor { get; set; }

    public int Height { get; set; }

    public bool Interactive { get; set; }

    public string Stretch { get; set; }

    public int Volume { get; set; }

    public int Width { get; set; }

    public ItemTemplateResponse MenuTemplate { get; set; }

    public ItemTemplateResponse ParentTemplate { get; set; }

    public List<MediaResourceResponse> Multimedia { get; set; }

    /// <summary>
    /// Formats the playlist for logs. The public id gets a CH- prefix.
    /// </summary>
    public override string ToString()
    {
        // Example: "a1b2 | CH-42 | Lobby ". The trailing space is part of the output.
        return $"{PlaylistId} | CH-{PublicId} | {Name} ";
    }
}
