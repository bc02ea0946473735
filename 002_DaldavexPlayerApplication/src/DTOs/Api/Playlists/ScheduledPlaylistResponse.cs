namespace Daldavex.Player.Application.DTOs.Api.Playlists;

/// <summary>
/// Describes a scheduled playlist within a daily schedule.
/// </summary>
public class ScheduledPlaylistResponse
{
    /// <summary>
    /// Gets or sets the identifier of the playlist.
    /// </summary>
    public required string PlaylistId { get; set; }

    /// <summary>
    /// Gets or sets the date and time from which the playlist is active.
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// Gets or sets the date and time from which the playlist is inactive.
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// Gets or sets the version of the content.
    /// </summary>
    public required string Version { get; set; }
}
