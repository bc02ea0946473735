/*
 * Full reset task. It zeroes the active and scheduled content and audio versions to "0.0" and
 * saves them, then removes the log, the web view cache, all media and all web apps. Logging is
 * stopped before the log file is deleted and initialised again only after every deletion, and then
 * Done is returned.
 */
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class CleanAllTaskStrategy : ITaskStrategy
{
    private readonly IFileStorageService _fileStorageService;
    private readonly IStatusRepository _statusRepository;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IWebViewService _webViewService;

    public CleanAllTaskStrategy(IFileStorageService fileStorageService, IStatusRepository statusRepository,
        ILoggerFactory loggerFactory, IWebViewService webViewService)
    {
        _fileStorageService = fileStorageService;
        _statusRepository = statusRepository;
        _loggerFactory = loggerFactory;
        _webViewService = webViewService;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var status = _statusRepository.Load();
        status.SetActiveContentVersion("0.0");
        status.SetActiveAudioVersion("0.0");
        status.SetScheduledContentVersion("0.0");
        status.SetScheduledAudioVersion("0.0");
        _statusRepository.Update(status);
        await _statusRepository.SaveChangesAsync();

        // Stopped first, so the log file is deleted while no logger is writing to it.
        _loggerFactory.Stop();
        _fileStorageService.DeleteLog();
        // Clearing the cache is requested through the web view service's event, with this strategy
        // as sender.
        _webViewService.RaiseClearCacheExecutedEvent(this);

        _fileStorageService.DeleteAllMedia();
        _fileStorageService.DeleteAllWebApps();

        // Runs only if every deletion above returned; an exception there propagates and leaves
        // logging stopped.
        _loggerFactory.Initialize();

        return new TaskExecutionResult(true, TaskStates.Done);
    }
}
