/*
 * Loads the scheduled tasks that are valid at the current UTC time and passes them to the
 * scheduler service after registration, so only those tasks are queued by this handler.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class ProcessScheduledTaskAfterRegistrationEventHandler(
    IScheduledTasksRepository scheduledTasksRepository,
    ISchedulerService schedulerService) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        var scheduledTasksSpecification = new ValidScheduledTaskSpecification(DateTime.UtcNow);
        var scheduledTasks = scheduledTasksRepository.List(scheduledTasksSpecification);

        await schedulerService.ScheduleTasksAsync(scheduledTasks);
    }
}
