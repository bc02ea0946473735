/*
 * Mediator request reporting that a task has finished: the task id, the state it ended in and an
 * optional result message, all read-only.
 */
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;

namespace Daldavex.Player.Application.Commands.Tasks;

public class ProcessCompletedTaskCommand(string taskId, TaskStates state, string? resultMessage = null ) : IRequest
{
    public string TaskId => taskId;
    public TaskStates State => state;
    public string? ResultMessage => resultMessage;
}
