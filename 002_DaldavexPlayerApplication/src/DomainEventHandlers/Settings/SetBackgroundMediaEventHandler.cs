/*
 * Applies the device background when the background-media settings change, picking the landscape
 * or portrait file name from the current orientation. A disabled background, or a blank name for
 * the current orientation, falls back to the default path from file storage. A file already on
 * disk is applied at once. Otherwise the multimedia API is asked for a signed resource; if none
 * comes back the default is used, and if one does, it is downloaded in a fire-and-forget task that
 * sets the background only when the download completes.
 */
using Daldavex.Player.Application.DTOs.Api.Multimedia;
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings;

internal class SetBackgroundMediaEventHandler(IMultimediaService multimediaService,
    IDownloadService downloadService,
    ILoggerService loggerService,
    IFileStorageService fileStorageService,
    ISystemService systemService) : INotificationHandler<BackgroundMediaChangedEvent>
{
    private readonly IMultimediaService _multimediaService = multimediaService;
    private readonly IDownloadService _downloadService = downloadService;
    private readonly ILoggerService _loggerService = loggerService;
    private readonly IFileStorageService _fileStorageService = fileStorageService;
    private readonly ISystemService _systemService = systemService;

    public async ValueTask Handle(BackgroundMediaChangedEvent notification, CancellationToken cancellationToken)
    {
        if (ShouldUseDefaultBackground(notification))
        {
            SetDefaultBackground();

            return;
        }

        // When the device is not landscape the portrait name is taken; ShouldUseDefaultBackground
        // has already rejected a blank name for the reported orientation.
        var backgroundFileName = _systemService.IsLandscape ? notification.LandscapeBackground : notification.PortraitBackground;
        var backgroundFilePath = _fileStorageService.GetBackgroundFilePath(backgroundFileName);

        if (_fileStorageService.FileExist(backgroundFilePath))
        {
            _systemService.SetBackground(backgroundFilePath);

            return;
        }

        var signedMediaResource = await GetSignedMediaResourceAsync(backgroundFileName);

        if (signedMediaResource is null)
        {
            SetDefaultBackground();

            return;
        }

        // The task is discarded, so Handle returns before the download finishes and the current
        // background stays until then; an incomplete download leaves it unchanged. With Task.Run,
        // the cancellation token only prevents the task from starting.
        _ = Task.Run(async () =>
        {
            var result = await DownloadBackgroundAsync(signedMediaResource, backgroundFilePath);

            if (result.IsCompleted)
            {
                _systemService.SetBackground(backgroundFilePath);
            }
        }, cancellationToken);
    }

    /// <summary>
    /// The media id is parsed from the file name without its extension, e.g. "&lt;guid&gt;.jpg"
    /// gives that GUID; a name that is not a GUID makes the Guid constructor throw FormatException.
    /// Only the first returned resource is used, and a null or empty response yields null.
    /// </summary>
    private async Task<SignedMediaResourceResponse?> GetSignedMediaResourceAsync(string backgroundFileName)
    {
        var mediaRequests = new List<MediaRequest>
        {
            new (new Guid(Path.GetFileNameWithoutExtension(backgroundFileName)))
        };

        var backgroundMedia = await _multimediaService.GetMediaResourcesAsync(mediaRequests);

        return backgroundMedia?.FirstOrDefault();
    }

    private async Task<DownloadProgressTask> DownloadBackgroundAsync(
        SignedMediaResourceResponse signedMediaResource,
        string downloadPath)
    {
        // Progress is only written to the debug log and has no effect on the result.
        var onProgress = new Action<int>(actualProgress =>
        {
            _loggerService.Debug($"Downloading background media. Actual progress: {actualProgress}");
        });

        // The MD5 from the signed resource travels with the URL and target path into the download
        // service.
        var downloadTask = new DownloadTask
        {
            Id = signedMediaResource.MultimediaId,
            Url = signedMediaResource.Url,
            DownloadPath = downloadPath,
            Md5 = signedMediaResource.Md5
        };

        return await _downloadService.DownloadAsync(downloadTask, onProgress);
    }

    /// <summary>
    /// True when backgrounds are disabled, or when the file name for the current orientation is
    /// null, empty or whitespace.
    /// </summary>
    private bool ShouldUseDefaultBackground(BackgroundMediaChangedEvent notification) =>
        !notification.EnableBackground ||
        (_systemService.IsLandscape && string.IsNullOrWhiteSpace(notification.LandscapeBackground)) ||
        (_systemService.IsPortrait && string.IsNullOrWhiteSpace(notification.PortraitBackground));

    private void SetDefaultBackground()
    {
        var backgroundFilePath = _systemService.IsLandscape
            ? _fileStorageService.GetDefaultLandscapeBackgroundFilePath()
            : _fileStorageService.GetDefaultPortraitBackgroundFilePath();

        _systemService.SetBackground(backgroundFilePath);
    }
}
