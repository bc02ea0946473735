namespace Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

/// <summary>
/// Represents the response for an audio playlist.
/// </summary>
public class AudioPlaylistResponse
{
    /// <summary>
    /// Gets or sets the ID of the playlist.
    /// </summary>
    public int PlaylistId { get; set; }

    /// <summary>
    /// Gets or sets the name of the playlist.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the volume of the playlist.
    /// </summary>
    public int Volume { get; set; }

    /// <summary>
    /// Gets or sets the public ID of the playlist.
    /// </summary>
    public int PublicId { get; set; }

    /// <summary>
    /// Gets or sets the version of the playlist.
    /// </summary>
    public required string Version { get; set; }
}
