using Daldavex.Player.Application.DTOs.Api.Playlists;

namespace Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

/// <summary>
/// Represents the response containing the items and multimedia resources for an audio playlist.
/// </summary>
public class AudioItemsResponse
{
    /// <summary>
    /// Gets or sets the collection of audio playlist items included in the response.
    /// </summary>
    public IEnumerable<AudioItemResponse> Items { get; set; } = Array.Empty<AudioItemResponse>();

    /// <summary>
    /// Gets or sets the collection of media resources referenced by the audio playlist items.
    /// </summary>
    public IEnumerable<MediaResourceResponse> Multimedia { get; set; } = Array.Empty<MediaResourceResponse>();
}
