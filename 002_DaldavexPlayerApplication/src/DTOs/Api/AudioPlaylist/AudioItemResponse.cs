using Daldavex.Player.Application.DTOs.Api.Playlists;

namespace Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

/// <summary>
/// Represents a response for an audio item in the playlist.
/// </summary>
public class AudioItemResponse
{
    /// <summary>
    /// Represents the identifier for the audio.
    /// </summary>
    public Guid AudioId { get; set; }

    /// <summary>
    /// Gets or sets the description of the audio item.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Represents the duration of the `AudioItemResponse` audio item.
    /// </summary>
    public int Duration { get; set; }

    /// <summary>
    /// Gets or sets the volume level of the `AudioItemResponse` object.
    /// </summary>
    public int Volume { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier associated with the `AudioItemResponse` object.
    /// </summary>
    public int AudioItemId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the audio item is synchronized or not.
    /// </summary>
    public bool Synchronized { get; set; }

    /// <summary>
    /// Gets or sets the synchronization ID of the audio item.
    /// </summary>
    public int SyncId { get; set; }

    /// <summary>
    /// Gets or sets the order of the audio item in the playlist.
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// Gets or sets the tags associated with the `AudioItemResponse` object.
    /// </summary>
    public IEnumerable<string> Tags { get; set; } = Array.Empty<string>();
}
