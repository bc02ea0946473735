/*
 * Runs a stored scheduled task through a task strategy looked up by the task's operation name,
 * then records the resulting state. The state change goes through the repository and is reported
 * to the remote scheduled-tasks service. When that report succeeds, the task is removed from the
 * repository. Every outcome path ends with the unit of work saving the state update and, if the
 * report succeeded, the removal together.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Application.DTOs.Api.ScheduledTasks;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Application.Strategies.Tasks;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Application.Commands.ScheduledTasks;

internal class ExecuteScheduledTaskCommandHandler(
    IScheduledTasksRepository scheduledTasksRepository,
    IScheduledTasksService scheduledTasksService,
    IServiceProvider serviceProvider,
    ILoggerService loggerService) : IRequestHandler<ExecuteScheduledTaskCommand>
{
    public async ValueTask<Unit> Handle(ExecuteScheduledTaskCommand request, CancellationToken cancellationToken)
    {
        var scheduledTask = scheduledTasksRepository.GetSingleById(request.ScheduledTaskId);
        if (scheduledTask is null)
        {
            return Unit.Value;
        }
        
        // Strategies are keyed services registered under the operation name. No registration for
        // that name means the task is marked Unsupported rather than executed.
        var strategy = serviceProvider.GetKeyedService<ITaskStrategy>(scheduledTask.Operation.Name);
        if (strategy is null)
        {
            scheduledTask.ChangeState(TaskStates.Unsupported);
            scheduledTasksRepository.Update(scheduledTask);

            await NotifyScheduledTaskAsync(scheduledTask);

            // Saving comes after notifying, so a successful report's removal is committed together
            // with the state change.
            scheduledTasksRepository.UnitOfWork.SaveChanges();
            return Unit.Value;
        }

        await ExecuteAsync(strategy, scheduledTask);

        return Unit.Value;
    }
    
    /// <summary>
    /// Any exception from the strategy, or from the notification inside the try, lands in the
    /// catch: the task is marked Incomplete and reported. Whatever happens, the finally block
    /// saves.
    /// </summary>
    private async Task ExecuteAsync(ITaskStrategy strategy, Domain.AggregateModels.ScheduledTasks.ScheduledTask scheduledTask)
    {
        try
        {
            // Params may be null; the strategy then receives null rather than an empty dictionary.
            var result = await strategy.ExecuteAsync(scheduledTask.Params?.ToDictionary());
            scheduledTask.ChangeState(result.State);
            scheduledTasksRepository.Update(scheduledTask);
                
            // The strategy decides whether its result is reported. Unreported tasks stay in the
            // repository with their new state.
            if (result.ReportResult)
            {
                await NotifyScheduledTaskAsync(scheduledTask);
            }
        }
        catch (Exception exception)
        {
            scheduledTask.ChangeState(TaskStates.Incomplete);
            scheduledTasksRepository.Update(scheduledTask);
            
            await NotifyScheduledTaskAsync(scheduledTask);

            loggerService.Error($"Executing scheduled task. Operation: {scheduledTask.Operation}", exception);
        }
        finally
        {
            scheduledTasksRepository.UnitOfWork.SaveChanges();
        }
    }

    /// <summary>
    /// Sends a one-element batch describing the task. Only after the call returns is the task
    /// removed from the repository, and that removal takes effect when the caller saves.
    /// </summary>
    private async Task NotifyScheduledTaskAsync(Domain.AggregateModels.ScheduledTasks.ScheduledTask scheduledTask)
    {
        try
        {
            var notifyProofOfPlayRequest = new NotifyScheduledTaskRequest
            {
                Operation = scheduledTask.Operation.Name,
                ExecutionDate = scheduledTask.ExecutionDate,
                TaskState = scheduledTask.State.Id,
                Params = scheduledTask.Params?.ToDictionary()
            };
            await scheduledTasksService.NotifyScheduledTasksAsync([notifyProofOfPlayRequest]);
            
            scheduledTasksRepository.Remove(scheduledTask.Id);
        }
        catch (ApiException exception)
        {
            loggerService.Error($"Notifying scheduled task. Operation: {scheduledTask.Operation}", exception);
        }
    }
}
