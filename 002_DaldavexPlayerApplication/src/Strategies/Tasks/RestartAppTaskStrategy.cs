/*
 * Task that asks the system service to restart the application and returns InProgress with false
 * as the first result argument, so this call never reports Done.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class RestartAppTaskStrategy : ITaskStrategy
{
    private readonly ISystemService _systemService;

    public RestartAppTaskStrategy(ISystemService systemService)
    {
        _systemService = systemService;
    }

    public Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        _systemService.RestartApplication();
        return Task.FromResult(new TaskExecutionResult(false, TaskStates.InProgress));
    }
}
