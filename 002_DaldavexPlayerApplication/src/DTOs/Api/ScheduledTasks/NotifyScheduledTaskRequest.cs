namespace Daldavex.Player.Application.DTOs.Api.ScheduledTasks;

/// <summary>
/// Describes the request registering the execution of a task.
/// </summary>
public class NotifyScheduledTaskRequest
{
    /// <summary>
    /// Gets or sets the name of the task executed.
    /// </summary>
    public required string Operation { get; set; }

    /// <summary>
    /// Gets or sets the default parameters associated with the task.
    /// </summary>
    public Dictionary<string, string> Params { get; set; }

    /// <summary>
    /// Gets or sets the date when the task was executed.
    /// </summary>
    public DateTime ExecutionDate { get; set; }

    /// <summary>
    /// Gets or sets the status code of the task.
    /// </summary>
    public int TaskState { get; set; }
}
