namespace Daldavex.Player.Application.DTOs.Api.ScheduledTasks;

/// <summary>
/// Describes the response containing the scheduled tasks valid for a specific device.
/// </summary>
public class ScheduledTaskResponse
{
    /// <summary>
    /// Gets or sets the name of the task.
    /// </summary>
    public required string Operation { get; set; }

    /// <summary>
    /// Gets or sets a list of parameters (key:value) associated with the scheduled task.
    /// </summary>
    public Dictionary<string, string> Params { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the task should be executed.
    /// </summary>
    public DateTime ExecutionDate { get; set; }
}
