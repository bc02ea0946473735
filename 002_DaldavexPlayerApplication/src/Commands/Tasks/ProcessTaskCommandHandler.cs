/*
 * Runs an incoming task once and keeps both the local task store and the remote tasks service
 * informed. Task ids already stored are ignored. Known operations are saved as InProgress before
 * any work starts. The handler then resolves a keyed ITaskStrategy by operation name and executes
 * it. The resulting state is reported, unless the strategy says otherwise, and is always persisted
 * in the finally block.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Application.Strategies.Tasks;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;
using Microsoft.Extensions.DependencyInjection;
using DomainTask = Daldavex.Player.Domain.AggregateModels.Tasks.Task;
using DtoTasks = Daldavex.Player.Application.DTOs.Api.Tasks;

namespace Daldavex.Player.Application.Commands.Tasks;

public class ProcessTaskCommandHandler(IServiceProvider serviceProvider,
        ITasksService tasksService,
        ILoggerService loggerService,
        ITasksRepository tasksRepository) : IRequestHandler<ProcessTaskCommand>
{
    public async ValueTask<Unit> Handle(ProcessTaskCommand request, CancellationToken cancellationToken)
    {
        // Skipping ids that are already stored keeps a redelivered task from running twice;
        // nothing is reported in that case.
        if (tasksRepository.Exists(task => task.TaskId == request.TaskId))
        {
            return Unit.Value;   
        }
        
        var operation = TaskOperations.FromName(request.Operation);

        // An operation that cannot be resolved is reported but never stored, so a later delivery
        // of the same id is processed again.
        if (operation == null)
        {
            // If the task is unsupported, notify the TMS
            await ReportStatusAsync(request.TaskId, TaskStates.Unsupported);
            return Unit.Value;
        }

        var executing = new DomainTask(request.TaskId, operation, request.Params);
        // Register the task
        executing.ChangeState(TaskStates.InProgress);
        // Saving InProgress before execution means duplicates that arrive while the strategy runs
        // are caught by the Exists check above.
        tasksRepository.Create(executing);
        tasksRepository.UnitOfWork.SaveChanges();

        // The strategy is looked up by the raw operation string, so a recognized operation can
        // still lack a registered strategy.
        var taskStrategy = serviceProvider.GetKeyedService<ITaskStrategy>(request.Operation);

        tasksRepository.UnitOfWork.BeginTransaction();
        
        // Check if the task is supported
        if (taskStrategy == null)
        {
            // Task not supported. Update status.
            executing.ChangeState(TaskStates.Unsupported);
            await ReportStatusAsync(request.TaskId, executing.State);            
        
            tasksRepository.Update(executing);
            tasksRepository.UnitOfWork.SaveChanges();
            return Unit.Value;
        }

        try
        {
            // When Params is non-null, the TaskId entry is added to the request's own dictionary.
            // If that dictionary already holds a "TaskId" key, Dictionary.Add throws
            // ArgumentException, which lands in the catch and marks the task Incomplete.
            var parameters = request.Params ?? new Dictionary<string, string>();
            // Add taskId to parameters so the download API function
            // can ACK the task when the file is downloaded.
            parameters.Add("TaskId", request.TaskId);
            
            // Execute the task using the task strategy
            var taskResult = await taskStrategy.ExecuteAsync(parameters);
        
            // When ReportResult is false, the strategy is expected to report itself. The local
            // state is still updated below.
            if (taskResult.ReportResult)
            {
                await ReportStatusAsync(request.TaskId, taskResult.State, taskResult.Message);
            }
            
            executing.ChangeState(taskResult.State);
        }
        catch
        {
            // Any exception from the strategy, or a non-API exception from the report above, ends
            // here as Incomplete.
            executing.ChangeState(TaskStates.Incomplete);
            await ReportStatusAsync(request.TaskId, executing.State);
        }
        finally
        {
           // The finally block persists whichever state was last set, even if the report in the
           // catch throws.
           tasksRepository.Update(executing);
           tasksRepository.UnitOfWork.SaveChanges(); 
        }
        
        return Unit.Value;
    }

    /// <summary>
    /// Sends the state id and optional message to the remote tasks service. ApiException is logged
    /// and swallowed so a reporting failure does not change task handling; other exceptions
    /// propagate.
    /// </summary>
    private async System.Threading.Tasks.Task ReportStatusAsync(string taskId, TaskStates state, string? message = null)
    {
        try
        {
            await tasksService
                .UpdateTaskAsync(taskId, new DtoTasks.UpdateTaskRequest(state.Id){ResultMessage = message});
        }
        catch (ApiException e)
        {
            loggerService.Error("Updating task. TaskId: " + taskId, e);
        }
    }
}
