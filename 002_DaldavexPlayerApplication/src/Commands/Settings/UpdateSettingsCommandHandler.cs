/*
 * Applies an UpdateSettingsCommand to the stored settings aggregate. The request is validated
 * first, every setting is copied through the aggregate's setters, and camera DTOs are mapped to
 * domain CameraSettings. The result is persisted, and then the settings provider is refreshed.
 * Because validation throws before anything is loaded, an invalid request leaves stored settings
 * untouched.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Application.Services;
using FluentValidation;
using Mediator;
using CameraSettings = Daldavex.Player.Domain.AggregateModels.Settings.CameraSettings;

namespace Daldavex.Player.Application.Commands.Settings;

internal class UpdateSettingsCommandHandler(ISettingsRepository settingsRepository, ISettingsProviderService settingsProviderService) :
    IRequestHandler<UpdateSettingsCommand>
{
    public async ValueTask<Unit> Handle(UpdateSettingsCommand request, CancellationToken cancellationToken)
    {
        // ValidateAndThrowAsync throws FluentValidation's ValidationException on the first failing
        // request, so none of the setters below run.
        await new UpdateSettingsCommandValidator().ValidateAndThrowAsync(request, cancellationToken);
        var settings = settingsRepository.Load();

        settings.SetAutoLaunch(request.AutoLaunch);
        // Some setters take related fields together, such as restart time with the restart flag,
        // or rotation angle with hardware rotation, so the aggregate receives each group at once.
        settings.SetAutoRestart(request.AutoRestart, request.AutoRestartTime, request.AutoUpdateWindows);
        settings.SetAutoUpdate(request.AutoUpdate);
        settings.SetAvoidSpecialKeys(request.AvoidSpecialKeys);
        settings.SetBeatTime(request.BeatTime);
        settings.SetContentEventsLogging(request.ContentEventsLogging);
        settings.SetDeviceName(request.DeviceName);
        settings.SetHardwareRotation(request.HardwareRotation, request.HardwareAngleRotation);
        settings.SetHideOnKeyboardInteraction(request.HideOnKeyboardInteraction);
        settings.SetHideOnMouseInteraction(request.HideOnMouseInteraction);
        settings.SetIdleTime(request.IdleTime);
        settings.SetLockSettings(request.LockSettings, request.LockPassword);
        settings.SetOverwriteResolution(request.OverwriteResolution);
        settings.SetPivot(request.PivotX, request.PivotY);
        settings.SetResolution(request.Width, request.Height);
        settings.SetShowContextMenu(request.ShowContextMenu);
        settings.SetShowInTaskBar(request.ShowInTaskBar);
        settings.SetShowNotifications(request.ShowNotifications);
        settings.SetShowStartupSummary(request.ShowStartupSummary);
        settings.SetStorageLocation(request.StorageLocation);
        settings.SetTopMost(request.TopMost);
        settings.SetUserEventsLogging(request.UserEventsLogging);
        settings.SetWebApi(request.WebScheme, request.WebHost, request.WebPort);
        settings.UpgradeSettingsVersion();
        settings.SetControlService(request.ControlService, request.ControlServicePort);
        settings.SetWebSecurity(request.WebSecurity);
        settings.SetVideoOverlayCompositing(request.VideoOverlayCompositing);
        settings.SetUseNativeWebView(request.UseNativeWebView);
        settings.SetRestartApp(request.RestartApp);
        settings.SetAudienceMeasurement(request.EnableAudienceMeasurement, request.AudienceInstallationId, request.AudienceControllerHost);

        // Each camera is rebuilt field by field from the request; cameras absent from the request
        // are not carried over by this mapping.
        var cameras = request.Cameras.Select(cameraSettings => new CameraSettings(
            cameraSettings.Id,
            cameraSettings.Name,
            cameraSettings.SourceType,
            cameraSettings.Url,
            cameraSettings.CropX,
            cameraSettings.CropY,
            cameraSettings.CropWidth,
            cameraSettings.CropHeight,
            cameraSettings.DelaySeconds,
            cameraSettings.TimeoutSeconds,
            cameraSettings.SourceWidth,
            cameraSettings.SourceHeight
        ));
        settings.SetCameras(cameras);
        settings.SetPodEnabled(request.PodEnabled);

        settingsRepository.Update(settings);
        // Refresh is called only after the save completes, so the provider is refreshed after the
        // new values are stored.
        await settingsRepository.SaveChangesAsync(cancellationToken);

        settingsProviderService.Refresh();
        return Unit.Value;
    }
}
