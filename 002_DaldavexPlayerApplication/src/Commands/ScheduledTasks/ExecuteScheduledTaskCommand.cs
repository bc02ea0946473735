/*
 * Mediator request that names, by integer id, the stored scheduled task to run.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledTasks;

public class ExecuteScheduledTaskCommand(int scheduledTaskId) : IRequest
{
    public int ScheduledTaskId { get; } = scheduledTaskId;
}
