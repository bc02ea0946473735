/*
 * Declares running a task from named string parameters, which yields an execution result.
 */
using Daldavex.Player.Application.DTOs.Task;

namespace Daldavex.Player.Application.Strategies.Tasks;

public interface ITaskStrategy
{
    Task<TaskExecutionResult> ExecuteAsync(
        Dictionary<string, string> @params);
}
