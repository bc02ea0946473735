namespace Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

/// <summary>
/// Represents a scheduled audio playlist in the daily schedule.
/// </summary>
public class ScheduledAudioPlaylistResponse
{
    /// <summary>
    /// Represents the unique identifier for the audio playlist.
    /// </summary>
    public int PlaylistId { get; set; }

    /// <summary>
    /// Represents the start date and time of the scheduled audio content.
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// Represents the end date and time of the scheduled audio content.
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// Represents the version of the scheduled audio content.
    /// </summary>
    public required string Version { get; set; }
}
