/*
 * Uploads a temporary log file to a signed URL requested for the task's id. A blank TaskId, a
 * missing file, a null upload URL or an ApiException while fetching the URL end the task as
 * Incomplete. Otherwise the upload runs on a background task and the method returns InProgress at
 * once. The background task deletes the file and sends ProcessCompletedTaskCommand with Done or
 * Incomplete to report the final state.
 */
using Daldavex.Player.Application.Commands.Tasks;
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class GetLogTaskStrategy : ITaskStrategy
{
    private readonly IFileStorageService _fileStorageService;
    private readonly ITasksService _tasksService;
    private readonly IUploadService _uploadService;
    private readonly ILoggerService _loggerService;
    private readonly IMediator _mediator;

    public GetLogTaskStrategy(IFileStorageService fileStorageService, ITasksService tasksService,
        IUploadService uploadService, ILoggerService loggerService, IMediator mediator)
    {
        _fileStorageService = fileStorageService;
        _tasksService = tasksService;
        _uploadService = uploadService;
        _loggerService = loggerService;
        _mediator = mediator;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        // An empty default lets the whitespace check below catch both a missing and a blank id.
        var taskId = @params.TryGetValueOrDefault("TaskId", string.Empty);
        if (string.IsNullOrWhiteSpace(taskId))
        {
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }

        try
        {
            var temporalLogFilePath = _fileStorageService.GetTemporalLogFilePath();
            var signedUrl = await _tasksService.GetSignedUrlAsync(taskId);
            if (!_fileStorageService.FileExist(temporalLogFilePath) || signedUrl.UploadUrl == null)
            {
                return new TaskExecutionResult(true, TaskStates.Incomplete);
            }

            // The task is discarded, so exceptions thrown inside it are not caught by the catch
            // below.
            _ = Task.Run(async () =>
            {
                var uploaded = await _uploadService.UploadAsync(new UploadTask(signedUrl.UploadUrl, temporalLogFilePath));
                // Deleted whether or not the upload succeeded.
                _fileStorageService.DeleteFile(temporalLogFilePath);
                var status = uploaded ? TaskStates.Done : TaskStates.Incomplete;
                // resultMessage is null: the log task reports only its state.
                await _mediator.Send(new ProcessCompletedTaskCommand(taskId, status, resultMessage: null));
            });

            return new TaskExecutionResult(false, TaskStates.InProgress);
        }
        catch (ApiException ex)
        {
            // Only ApiException is handled here; any other exception propagates to the caller.
            _loggerService.Error($"Getting signed url for log upload. TaskId: {taskId}", ex);
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }
    }
}
