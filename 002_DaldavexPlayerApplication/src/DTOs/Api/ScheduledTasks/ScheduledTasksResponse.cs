namespace Daldavex.Player.Application.DTOs.Api.ScheduledTasks;

/// <summary>
/// Describes the response containing the scheduled tasks valid for a specific device.
/// </summary>
public class ScheduledTasksResponse
{
    /// <summary>
    /// Gets or sets a list of device-specific scheduled tasks.
    /// </summary>
    public IEnumerable<ScheduledTaskResponse> ScheduledTasks { get; set; } = Array.Empty<ScheduledTaskResponse>();

    /// <summary>
    /// Gets or sets the scheduled tasks version in the control system.
    /// </summary>
    public required string Version { get; set; }
}
