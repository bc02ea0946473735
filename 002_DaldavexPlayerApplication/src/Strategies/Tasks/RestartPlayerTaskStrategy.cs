/*
 * Task that calls the system service's device restart, not an application restart, and returns
 * InProgress with false as the first result argument.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class RestartPlayerTaskStrategy : ITaskStrategy
{
    private readonly ISystemService _systemService;

    public RestartPlayerTaskStrategy(ISystemService systemService)
    {
        _systemService = systemService;
    }

    public Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        _systemService.RestartDevice();
        return Task.FromResult(new TaskExecutionResult(false, TaskStates.InProgress));
    }
}
