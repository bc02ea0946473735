/*
 * Captures the screen to a file at the requested scale and quality (50 each by default), fetches a
 * signed upload URL for the task's id, and returns InProgress while a background task finishes.
 * That task first gathers proof-of-display camera evidence when it is enabled. It then uploads the
 * screenshot, deletes it, and sends ProcessCompletedTaskCommand with Done or Incomplete plus a
 * JSON summary of camera captures. A blank TaskId, a failed capture, a null upload URL or an
 * ApiException from the URL request give Incomplete immediately.
 */
using Daldavex.Player.Application.Commands.ProofOfDisplay;
using Daldavex.Player.Application.Commands.Tasks;
using Daldavex.Player.Application.DTOs.ProofOfDisplay;
using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Mediator;
using Newtonsoft.Json;

namespace Daldavex.Player.Application.Strategies.Tasks;

public class ScreenShotTaskStrategy : ITaskStrategy
{
    private readonly ISystemService _systemService;
    private readonly IFileStorageService _fileStorageService;
    private readonly ITasksService _tasksService;
    private readonly IUploadService _uploadService;
    private readonly ILoggerService _loggerService;
    private readonly ISettingsProviderService _settingsProviderService;
    private readonly IProofOfDisplayService _proofOfDisplayService;
    private readonly IPlaybackService _playbackService;
    private readonly IMediator _mediator;

    public ScreenShotTaskStrategy(ISystemService systemService, IFileStorageService fileStorageService,
        ITasksService tasksService, IUploadService uploadService, ILoggerService loggerService,
        ISettingsProviderService settingsProviderService, IProofOfDisplayService proofOfDisplayService,
        IPlaybackService playbackService, IMediator mediator)
    {
        _systemService = systemService;
        _fileStorageService = fileStorageService;
        _tasksService = tasksService;
        _uploadService = uploadService;
        _loggerService = loggerService;
        _settingsProviderService = settingsProviderService;
        _proofOfDisplayService = proofOfDisplayService;
        _playbackService = playbackService;
        _mediator = mediator;
    }

    public async Task<TaskExecutionResult> ExecuteAsync(Dictionary<string, string> @params)
    {
        var taskId = @params.TryGetValueOrDefault("TaskId", string.Empty);
        if (string.IsNullOrWhiteSpace(taskId))
        {
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }

        try
        {
            // Both values go straight to SystemCapture; no range check happens here.
            var scale = @params.TryGetIntOrDefault("scale", 50);
            var quality = @params.TryGetIntOrDefault("quality", 50);

            var screenshotFilePath = _fileStorageService.GetScreenshotFilePath();
            var result = _systemService.SystemCapture(screenshotFilePath, scale, quality);

            // Requested after the capture has run; both results are checked together below.
            var signedUrl = await _tasksService.GetSignedUrlAsync(taskId);
            if (!result || signedUrl.UploadUrl == null)
            {
                return new TaskExecutionResult(true, TaskStates.Incomplete);
            }

            // The task is discarded, so exceptions inside it never reach this method's catch. The
            // final state is reported only through the command at its end.
            _ = Task.Run(async () =>
            {
                // Gathered before the upload so its summary can travel in the completion command.
                // It is null when proof of display is off or no cameras are configured.
                var resultMessage = await ReportProofOfDisplayEvidenceAsync();

                var uploaded = await _uploadService
                    .UploadAsync(new UploadTask(signedUrl.UploadUrl, screenshotFilePath));
                // Deleted regardless of whether the upload succeeded.
                _fileStorageService.DeleteFile(screenshotFilePath);
                var status = uploaded ? TaskStates.Done : TaskStates.Incomplete;
                await _mediator.Send(new ProcessCompletedTaskCommand(taskId, status, resultMessage));
            });

            return new TaskExecutionResult(false, TaskStates.InProgress);
        }
        catch (ApiException ex)
        {
            _loggerService.Error($"Getting signed url for screenshot upload. TaskId: {taskId}", ex);
            return new TaskExecutionResult(true, TaskStates.Incomplete);
        }
    }

    /// <summary>
    /// Returns null when there is no camera summary. Otherwise it captures every configured camera
    /// and reports the captures with ReportOnDemandProofOfDisplayCommand, tagged with the current
    /// playlist id and version. Both are empty strings when nothing is playing. It then returns the
    /// JSON summary of the captures.
    /// </summary>
    private async Task<string?> ReportProofOfDisplayEvidenceAsync()
    {
        var settings = _settingsProviderService.Settings;
        if (!settings.PodEnabled || settings.Cameras.Count == 0)
        {
            return null;
        }

        var captures = await CaptureCamerasAsync(settings.Cameras);

        // Read again after the captures finish, separately from the read inside
        // CaptureCamerasAsync. The playlist reported here can therefore belong to a different item
        // than the one stored on each capture.
        var currentItem = _playbackService.CurrentPlayingItem;
        await _mediator.Send(new ReportOnDemandProofOfDisplayCommand(playlistId: currentItem?.PlaylistId ?? string.Empty,
             playlistVersion: currentItem?.PlaylistVersion ?? string.Empty,
             captures: captures));

        return BuildCaptureResultMessage(captures);
    }

    /// <summary>
    /// Captures all cameras concurrently through Task.WhenAll, and the result array keeps the
    /// cameras' order. Each capture gets a fresh Guid, used both for its file path and as its id.
    /// The current item is read once before the captures start, so every capture shares the same
    /// item id and campaign id, with item id 0 when nothing is playing. If any CaptureAsync call
    /// throws, the combined task faults.
    /// </summary>
    private Task<PendingCapture[]> CaptureCamerasAsync(IEnumerable<DTOs.Settings.CameraSettings> cameras)
    {
        var currentItem = _playbackService.CurrentPlayingItem;

        return Task.WhenAll(cameras.Select(async camera =>
        {
            var captureId = Guid.NewGuid();
            var filePath = _fileStorageService.GetProofOfDisplayCaptureFilePath(captureId);
            var result = await _proofOfDisplayService.CaptureAsync(camera, filePath);

            return new PendingCapture(
                 Id: captureId,
                 CameraId: camera.Id,
                 CameraName: camera.Name,
                 ItemId: currentItem?.ItemId ?? 0,
                 CampaignId: currentItem?.CampaignId,
                 FilePath: filePath,
                 Succeeded: result.Success);
        }));
    }

    /// <summary>
    /// Projects each capture to its camera name, capture id and success flag and serializes them as
    /// a JSON array. A failed capture is still listed, with Success false.
    /// </summary>
    private static string BuildCaptureResultMessage(
        IEnumerable<PendingCapture> captures)
    {
        return JsonConvert.SerializeObject(captures.Select(capture =>
            new ScreenshotCaptureResult(CaptureName: capture.CameraName, CaptureId: capture.Id, Success: capture.Succeeded)));
    }
}
