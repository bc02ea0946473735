/*
 * Outcome of running a task: whether to report it and the resulting TaskStates value.
 */
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.DTOs.Task;

public class TaskExecutionResult
{
    /// <summary>
    /// Both values are fixed at construction and exposed as read-only properties.
    /// </summary>
    public TaskExecutionResult(bool reportResult, TaskStates state)
    {
        ReportResult = reportResult;
        State = state;
    }

    public bool ReportResult { get; }
    public TaskStates State { get; }
    public string Message { get; }
}
