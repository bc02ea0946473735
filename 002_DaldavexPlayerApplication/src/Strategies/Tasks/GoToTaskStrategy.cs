/*
 * Task that raises the playback service's go-to event for the "itemId" parameter and returns Done.
 * An itemId of 0, which is also the default when the parameter is read, gives Incomplete and no
 * event.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class GoToTaskStrategy : ITaskStrategy
{
    private readonly IPlaybackService _playbackService;

    public GoToTaskStrategy(IPlaybackService playbackService)
    {
        _playbackService = playbackService;
    }

    public Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var itemId = @params.TryGetIntOrDefault("itemId");
        // 0 is treated as "no item", so an item whose id really is 0 can't be targeted.
        if (itemId == 0)
        {
            return Task.FromResult(new TaskExecutionResult(true, TaskStates.Incomplete));
        }

        _playbackService.RaiseGoToItemExecutedEvent(this, itemId);
        return Task.FromResult(new TaskExecutionResult(true, TaskStates.Done));
    }
}
