/*
 * Task that deletes the log file. It stops the logger, removes the log, initialises logging again
 * and returns Done through an already completed Task.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

internal class CleanLogTaskStrategy : ITaskStrategy
{
    private readonly IFileStorageService _fileStorageService;
    private readonly ILoggerFactory _loggerFactory;

    public CleanLogTaskStrategy(IFileStorageService fileStorageService, ILoggerFactory loggerFactory)
    {
        _fileStorageService = fileStorageService;
        _loggerFactory = loggerFactory;
    }

    public Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        _loggerFactory.Stop();
        _fileStorageService.DeleteLog();
        // Initialising again after the delete lets later log calls write to the log once more.
        _loggerFactory.Initialize();

        return Task.FromResult(new TaskExecutionResult(true, TaskStates.Done));
    }
}
