/*
 * Records a finished task's final state, first locally and then on the remote tasks service. The
 * stored task is loaded, moved to the requested state, updated and saved before the remote call.
 * Because of that order, a failing remote update does not undo the local change.
 */
using Daldavex.Player.Application.DTOs.Api.Tasks;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;

namespace Daldavex.Player.Application.Commands.Tasks;

internal class ProcessCompletedTaskCommandHandler(ITasksService tasksService,
        ILoggerService loggerService,
        ITasksRepository tasksRepository) : IRequestHandler<ProcessCompletedTaskCommand>
{
    public async ValueTask<Unit> Handle(ProcessCompletedTaskCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var task = tasksRepository.GetSingleById(request.TaskId);
            task.ChangeState(request.State);
            tasksRepository.Update(task);
            tasksRepository.UnitOfWork.SaveChanges();
            // The remote update sends only the state id and the optional result message.
            await tasksService.UpdateTaskAsync(request.TaskId, 
                new UpdateTaskRequest(request.State.Id) { ResultMessage = request.ResultMessage });
        }
        catch (ApiException e)
        {
            // Only ApiException is caught, so a remote failure is logged and the command still
            // completes; any other exception propagates to the caller.
            loggerService.Error("Updating task. TaskId: " + request.TaskId, e);    
        }
        
        return Unit.Value;
    }
}
