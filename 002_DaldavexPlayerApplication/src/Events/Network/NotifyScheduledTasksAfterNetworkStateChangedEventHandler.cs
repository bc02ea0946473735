/*
 * When the network comes back, uploads locally stored scheduled task results in pages of up to
 * 100, deleting each page from the repository once the server call returns. The loop re-reads the
 * first page until no unreported task remains, converting task states for reporting on the way. An
 * API failure ends the loop and is logged; pages already sent stay deleted, while the failing page
 * remains for a later reconnect.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks.Specifications;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Application.DTOs.Api.ScheduledTasks;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Mediator;

namespace Daldavex.Player.Application.Events.Network;

internal class NotifyScheduledTasksAfterNetworkStateChangedEventHandler : INotificationHandler<NetworkStateChangedEvent>
{
    private readonly IScheduledTasksService scheduledTasksService;
    private readonly ILoggerService loggerService;
    private readonly IScheduledTasksRepository scheduledTasksRepository;

    public NotifyScheduledTasksAfterNetworkStateChangedEventHandler(
        IScheduledTasksService scheduledTasksService,
        ILoggerService loggerService,
        IScheduledTasksRepository scheduledTasksRepository)
    {
        this.scheduledTasksService = scheduledTasksService;
        this.loggerService = loggerService;
        this.scheduledTasksRepository = scheduledTasksRepository;
    }

    public async ValueTask Handle(NetworkStateChangedEvent notification, CancellationToken cancellationToken)
    {
        // A disconnection needs no reporting, so only a true state goes on.
        if (notification.IsConnected == false)
        {
            return;
        }

        // The cut-off is the current time, so a task that is not yet due stays to be run.
        UnreportedScheduledTasksSpecification specification = new UnreportedScheduledTasksSpecification(
            DateTime.UtcNow);

        // Page 1 is read on every pass because each reported page is removed, so the remaining
        // tasks move up to the first page.
        specification.PageNumber = 1;
        specification.PageSize = 100;
        try
        {
            while (scheduledTasksRepository.Count(specification) >= 1)
            {
                var scheduledTasks = scheduledTasksRepository.List(specification).ToList();

                var notifyScheduledTaskRequests = CreateNotifyScheduledTaskRequests(scheduledTasks);

                await this.scheduledTasksService.NotifyScheduledTasksAsync(notifyScheduledTaskRequests);

                scheduledTasks.ForEach(scheduledTask =>
                {
                    // Removal happens only after the notify call returns, so a batch the server
                    // rejects is kept; without removal the count would never drop and the loop
                    // would not end.
                    scheduledTasksRepository.Remove(scheduledTask.Id);
                });

                scheduledTasksRepository.UnitOfWork.SaveChanges();
            }
        }
        catch (ApiException e)
        {
            // Only ApiException is caught here; other exceptions leave the handler.
            loggerService.Error("Reporting scheduled task", e);
        }
    }

    private static List<NotifyScheduledTaskRequest> CreateNotifyScheduledTaskRequests(IEnumerable<ScheduledTask> scheduledTasks)
    {
        return scheduledTasks.Select(scheduledTask => new NotifyScheduledTaskRequest
        {
            Operation = scheduledTask.Operation.Name,
            ExecutionDate = scheduledTask.ExecutionDate,
            TaskState = GetTaskState(scheduledTask.State),
            Params = scheduledTask.Params?.ToDictionary()
        }).ToList();
    }

    /// <summary>
    /// Reports New as Expired and InProgress as Done and passes other states through; for example,
    /// a task still New at reconnect is sent with Expired's id.
    /// </summary>
    private static int GetTaskState(TaskStates state)
    {
        if (state.Equals(TaskStates.New))
        {
            return TaskStates.Expired.Id;
        }
        if (state.Equals(TaskStates.InProgress))
        {
            return TaskStates.Done.Id;
        }

        return state.Id;
    }
}
