namespace Daldavex.Player.Application.DTOs.Api.Playlists;

/// <summary>
/// Describes the response containing the daily schedule assigned to a device.
/// </summary>
public class DailyScheduleResponse
{
    /// <summary>
    /// Gets or sets the version of the schedule persisted in the server.
    /// </summary>
    public required string ScheduledContentVersion { get; set; }

    /// <summary>
    /// Gets or sets the list of scheduled playlists.
    /// </summary>
    public IEnumerable<ScheduledPlaylistResponse> ScheduledPlaylists { get; set; } = Array.Empty<ScheduledPlaylistResponse>();
}
