/*
 * Fetches the current task list when the task version changes and sends each task through the
 * mediator as a ProcessTaskCommand. Tasks are processed one at a time, in response order. If an
 * API call fails, the event's TaskVersionChanged flag decides whether the status restores its task
 * version or its software version. The status is then passed to the repository.
 */
using Daldavex.Player.Application.Commands.Tasks;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class TaskVersionChangedEventHandler : INotificationHandler<TaskVersionChangedEvent>
{
    private readonly ITasksService _tasksService;
    private readonly IMediator _mediator;
    private readonly IStatusRepository _statusRepository;
    private readonly ILoggerService _loggerService;

    public TaskVersionChangedEventHandler(
        ITasksService tasksService,
        IMediator mediator,
        IStatusRepository statusRepository,
        ILoggerService loggerService)
    {
        _tasksService = tasksService;
        _mediator = mediator;
        _statusRepository = statusRepository;
        _loggerService = loggerService;
    }

    public async ValueTask Handle(TaskVersionChangedEvent notification, CancellationToken cancellationToken)
    {
        try
        {
            var tasksResponse = await _tasksService.GetTasksAsync();

            // No tasks means nothing to dispatch and no version is restored.
            if (!tasksResponse.Tasks.Any())
            {
                return;
            }

            // Each command is awaited before the next is sent. An exception from one command skips
            // the remaining tasks and goes to the catch blocks, where an ApiException also
            // restores a version.
            foreach (var task in tasksResponse.Tasks)
            {
                await _mediator.Send(new ProcessTaskCommand(task), cancellationToken);
            }
        }
        catch (ApiException e)
        {
            // The flag selects which version is rolled back: the task version when it changed,
            // otherwise the software version.
            if (notification.TaskVersionChanged)
            {
                notification.Status.RestoreTaskVersion();

                _loggerService.Error("Error getting scheduled tasks. Restored to task version: " +
                                     notification.Status.TaskVersion, e);
            }
            else
            {
                notification.Status.RestoreSoftwareVersion();

                _loggerService.Error("Error getting scheduled tasks. Restored to software version: " +
                                     notification.Status.SoftwareVersion, e);
            }

            // The update runs after either branch, so the restored status is handed to the
            // repository in both cases.
            _statusRepository.Update(notification.Status);
        }
        catch (Exception e)
        {
            // Non-API failures leave both versions unchanged and are only logged.
            _loggerService.Error("Error processing scheduled tasks", e);
        }
    }
}
