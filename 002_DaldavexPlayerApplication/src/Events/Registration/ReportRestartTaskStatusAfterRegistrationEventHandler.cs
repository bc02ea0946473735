/*
 * Closes out restart, player-restart and software-update tasks that were still in progress. Each
 * one is marked Done, reported to the tasks API one after another, and all state changes are saved
 * together at the end.
 */
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Domain.AggregateModels.Tasks.Specifications;
using Mediator;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Daldavex.Player.Application.Events.Registration;

internal class ReportRestartTaskStatusAfterRegistrationEventHandler(
    ITasksService tasksService,
    ILoggerService loggerService,
    ITasksRepository tasksRepository) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        // The filter matches only those three operations in the InProgress state.
        var taskSpecification = new TaskSpecification
        {
            Operations = [TaskOperations.RestartApp, TaskOperations.RestartPlayer, TaskOperations.UpdateSoftware],
            State = TaskStates.InProgress,
        };

        var tasksToRestartReport = tasksRepository.List(taskSpecification);

        foreach (var task in tasksToRestartReport)
        {
            task.ChangeState(TaskStates.Done);
            tasksRepository.Update(task);

            // Reports run sequentially. A failure is logged and does not stop the remaining tasks.
            await ReportStatusAsync(task);
        }

        // The save runs even when some reports failed, so those tasks stay Done locally.
        tasksRepository.UnitOfWork.SaveChanges();
    }

    private async global::System.Threading.Tasks.Task ReportStatusAsync(Domain.AggregateModels.Tasks.Task task)
    {
        try
        {
            await tasksService.UpdateTaskAsync(task.TaskId, new DTOs.Api.Tasks.UpdateTaskRequest(task.State.Id));
        }
        catch (Exceptions.Api.ApiException ex)
        {
            // Only ApiException is caught. Any other exception propagates out of Handle before the
            // save.
            loggerService.Error($"Updating task. TaskId: {task.TaskId}", ex);
        }
    }
}
