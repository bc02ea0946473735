/*
 * Fetches a software package's details by applicationVersionId, then downloads the package in the
 * background and hands it to the system service's updater. A zero id or AutoUpdate turned off
 * gives Incomplete without any request, and so does an ApiException from the details request. Once
 * the details arrive, the background task announces the download and fetches the package with its
 * MD5 value and a fresh id. On completion it announces installing and calls UpdateSoftware.
 */
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class UpdateSoftwareTaskStrategy : ITaskStrategy
{
    private readonly ISoftwareService _softwareService;
    private readonly ISystemService _systemService;
    private readonly IDownloadService _downloadService;
    private readonly IFileStorageService _fileStorageService;
    private readonly ILoggerService _loggerService;
    private readonly Services.INotificationsService _notificationsService;
    private readonly ISettingsProviderService _settingsProviderService;

    public UpdateSoftwareTaskStrategy(ISoftwareService softwareService, ISystemService systemService,
        IDownloadService downloadService, IFileStorageService fileStorageService, ILoggerService loggerService,
        Services.INotificationsService notificationsService, ISettingsProviderService settingsProviderService)
    {
        _softwareService = softwareService;
        _systemService = systemService;
        _downloadService = downloadService;
        _fileStorageService = fileStorageService;
        _loggerService = loggerService;
        _notificationsService = notificationsService;
        _settingsProviderService = settingsProviderService;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var applicationVersionId = @params.TryGetIntOrDefault("applicationVersionId");
        // Checked before any API call, so with auto update off the task is rejected without
        // contacting the server.
        if (applicationVersionId == 0 || !_settingsProviderService.Settings.AutoUpdate)
        {
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }

        try
        {
            var response = await _softwareService.GetSoftwareByIdAsync(applicationVersionId);

            // Download and install run in the background. This method returns InProgress, and no
            // completion state is reported from here; a failure there is logged.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Progress values are only written to the debug log.
                    Action<int> onProgressChanged = (actualProgress) =>
                    {
                        _loggerService.Debug($"Downloading Software. Actual progress: {actualProgress}");
                    };

                    // All paths are resolved inside the background task, so a failure while
                    // resolving them reaches the catch below and not this method's ApiException
                    // handler.
                    var updaterApplicationPath = _fileStorageService.GetUpdaterApplicationPath();
                    var app = _fileStorageService.GetApplicationExecutableName();
                    // The package file name is derived from the response's Code.
                    var downloadPath = _fileStorageService.GetUpdatePackageFileName(response.Code);
                    var executionPath = _fileStorageService.GetCurrentExecutionDirectory();

                    await _notificationsService.NotifyUpgradeDownloadingEventAsync();
                    var downloadCompleted = await _downloadService
                        .DownloadAsync(new DownloadTask { Url = response.Url, Md5 = response.Md5, Id = Guid.NewGuid(), DownloadPath = downloadPath }, onProgressChanged);
                    // If the download doesn't complete, nothing further happens: no install
                    // notification and no update call.
                    if (downloadCompleted.IsCompleted)
                    {
                        await _notificationsService.NotifyUpgradeInstallingEventAsync(response.Code);
                        // Arguments are the package path, the current execution directory, the
                        // updater path and the executable name, in that order.
                        _systemService.UpdateSoftware(downloadPath, executionPath, updaterApplicationPath, app);
                    }
                }
                catch (Exception ex)
                {
                    // Every exception type is caught here, since nothing else observes the
                    // discarded task.
                    _loggerService.Error($"Updating software. ApplicationVersionId: {applicationVersionId}", ex);
                }
            });

            return new TaskExecutionResult(false, TaskStates.InProgress);
        }
        catch (ApiException ex)
        {
            // Only the details request runs before this handler can be reached; later download
            // failures are logged by the background catch.
            _loggerService.Error($"Getting signed url software. ApplicationVersionId: {applicationVersionId}", ex);
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }
    }
}
