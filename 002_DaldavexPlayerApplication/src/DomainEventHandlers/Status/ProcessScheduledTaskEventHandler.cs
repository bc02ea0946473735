/*
 * Rebuilds the locally stored scheduled tasks when the scheduled-tasks version changes. Handle
 * clears and saves the task store, then fetches 30 days of task schedules. It unschedules
 * everything when nothing comes back. Otherwise it keeps only tasks whose operation name resolves,
 * sorts them by execution date, saves them and schedules them. An API failure restores the
 * status's scheduled tasks version; other failures are only logged.
 */
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class ProcessScheduledTaskEventHandler : INotificationHandler<ScheduledTasksVersionChangedEvent>
{
    private readonly IScheduledTasksRepository _scheduledTasksRepository;
    private readonly IScheduledTasksService _scheduledTasksService;
    private readonly ISchedulerService _schedulerService;
    private readonly ILoggerService _loggerService;
    private readonly IStatusRepository _statusRepository;

    public ProcessScheduledTaskEventHandler(
        IScheduledTasksRepository scheduledTasksRepository,
        IScheduledTasksService scheduledTasksService,
        ISchedulerService schedulerService,
        ILoggerService loggerService,
        IStatusRepository statusRepository)
    {
        _scheduledTasksRepository = scheduledTasksRepository;
        _scheduledTasksService = scheduledTasksService;
        _schedulerService = schedulerService;
        _loggerService = loggerService;
        _statusRepository = statusRepository;
    }

    public async ValueTask Handle(ScheduledTasksVersionChangedEvent notification,
        CancellationToken cancellationToken)
    {
        try
        {
            _scheduledTasksRepository.RemoveAll();

            // The removal is saved here, before the fetch, with SaveChanges, while the new tasks
            // are saved later through SaveEntitiesAsync.
            _scheduledTasksRepository.UnitOfWork.SaveChanges();

            var response = await _scheduledTasksService.GetDailySchedulesAsync(DateTime.UtcNow,
                DateTime.UtcNow.AddDays(30));

            // A null response, a null task list and an empty task list all end with the
            // scheduler's tasks unscheduled.
            if (response?.ScheduledTasks == null || !response.ScheduledTasks.Any())
            {
                await _schedulerService.UnscheduleTasksAsync();
                return;
            }

            // Tasks whose operation name FromName cannot resolve are dropped without a log. For
            // example, three tasks with one unknown name give two ScheduledTask entries. FromName
            // runs twice per task, and the null-forgiving operator relies on the Where filter.
            List<ScheduledTask> scheduledTasks = response.ScheduledTasks
                .Where(task => TaskOperations.FromName(task.Operation) != null).Select(task =>
                    new ScheduledTask(TaskOperations.FromName(task.Operation)!, task.ExecutionDate, task.Params))
                .OrderBy(task => task.ExecutionDate).ToList();

            scheduledTasks.ForEach(schedule => { _scheduledTasksRepository.Create(schedule); });

            await _scheduledTasksRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
            
            // Scheduling follows the save and receives the same execution-ordered list.
            await _schedulerService.ScheduleTasksAsync(scheduledTasks);
        }
        catch (ApiException e)
        {
            // The status carried by the event has its scheduled tasks version restored and is
            // passed to the repository. The log shows the restored version.
            notification.Status.RestoreScheduledTasksVersion();
            _statusRepository.Update(notification.Status);

            _loggerService.Error("Getting scheduled task request. Restored to version: " +
                                 notification.Status.ScheduledTasksVersion, e);
        }
        catch (Exception e)
        {
            // Other failures leave the status version unchanged and are only logged.
            _loggerService.Error("Processing scheduled task request", e);
        }
    }
}
