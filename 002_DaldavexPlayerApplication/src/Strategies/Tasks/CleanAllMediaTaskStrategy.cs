/*
 * Task that resets the active and scheduled content and audio versions to "0.0", saves the status,
 * then deletes all media and all web apps and reports Done.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class CleanAllMediaTaskStrategy : ITaskStrategy
{
    private readonly IFileStorageService _fileStorageService;
    private readonly IStatusRepository _statusRepository;

    public CleanAllMediaTaskStrategy(IFileStorageService fileStorageService, IStatusRepository statusRepository)
    {
        _fileStorageService = fileStorageService;
        _statusRepository = statusRepository;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var status = _statusRepository.Load();
        status.SetActiveContentVersion("0.0");
        status.SetActiveAudioVersion("0.0");
        status.SetScheduledContentVersion("0.0");
        status.SetScheduledAudioVersion("0.0");
        _statusRepository.Update(status);
        // The status is saved before any files are deleted; if saving throws, the exception
        // propagates and nothing is removed.
        await _statusRepository.SaveChangesAsync();

        _fileStorageService.DeleteAllMedia();
        _fileStorageService.DeleteAllWebApps();
        // No failure path is handled here, so an exception from storage reaches the caller instead
        // of a result.
        return new TaskExecutionResult(true, TaskStates.Done);
    }
}
