namespace Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

/// <summary>
/// Represents the response for an daily schedule.
/// </summary>
public class DailyScheduleAudioResponse
{
    /// <summary>
    /// Represents the version of the daily schedule.
    /// </summary>
    public required string ScheduledAudioVersion { get; set; }

    /// <summary>
    /// Gets or sets the collection of scheduled audio playlists included in the daily schedule.
    /// </summary>
    public IEnumerable<ScheduledAudioPlaylistResponse> ScheduledPlaylists { get; set; } = Array.Empty<ScheduledAudioPlaylistResponse>();
}
