/*
 * Task that shows the about window for the "duration" parameter, 10 by default, and reports Done.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class FindDeviceTaskStrategy : ITaskStrategy
{
    private readonly INavigationService _navigationService;

    public FindDeviceTaskStrategy(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var duration = @params.TryGetIntOrDefault("duration", 10);
        // Awaited, so Done is returned only after the window call finishes.
        await _navigationService.ShowAboutWindowAsync(duration);

        return new TaskExecutionResult(true, TaskStates.Done);
    }
}
