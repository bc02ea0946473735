/*
 * Turns an UpdateSettingsRequest into a mediator request. It builds a command that is itself an
 * UpdateSettingsRequest and copies the request's settings values onto it property by property. The
 * command carries no other state, so its handler reads the same property names as the incoming
 * request.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Mediator;

namespace Daldavex.Player.Application.Commands.Settings;

public class UpdateSettingsCommand : UpdateSettingsRequest, IRequest
{
    /// <summary>
    /// Any property of UpdateSettingsRequest not assigned below keeps whatever the base
    /// parameterless constructor leaves. A newly added setting must also be copied here, or the
    /// command will drop it without warning.
    /// </summary>
    public UpdateSettingsCommand(UpdateSettingsRequest request)
    {
        // The request argument must not be null; reading its first property would throw a
        // NullReferenceException.
        AutoLaunch = request.AutoLaunch;
        AutoRestart = request.AutoRestart;
        AutoUpdateWindows = request.AutoUpdateWindows;
        AutoRestartTime = request.AutoRestartTime;
        AutoUpdate = request.AutoUpdate;
        AvoidSpecialKeys = request.AvoidSpecialKeys;
        BeatTime = request.BeatTime;
        ContentEventsLogging = request.ContentEventsLogging;
        DeviceName = request.DeviceName;
        HardwareAngleRotation = request.HardwareAngleRotation;
        HardwareRotation = request.HardwareRotation;
        Height = request.Height;
        HideOnKeyboardInteraction = request.HideOnKeyboardInteraction;
        HideOnMouseInteraction = request.HideOnMouseInteraction;
        IdleTime = request.IdleTime;
        LockPassword = request.LockPassword;
        LockSettings = request.LockSettings;
        OverwriteResolution = request.OverwriteResolution;
        PivotX = request.PivotX;
        PivotY = request.PivotY;
        ShowContextMenu = request.ShowContextMenu;
        ShowInTaskBar = request.ShowInTaskBar;
        ShowNotifications = request.ShowNotifications;
        ShowStartupSummary = request.ShowStartupSummary;
        StorageLocation = request.StorageLocation;
        TopMost = request.TopMost;
        UserEventsLogging = request.UserEventsLogging;
        WebHost = request.WebHost;
        WebPort = request.WebPort;
        WebScheme = request.WebScheme;
        Width = request.Width;
        ControlService = request.ControlService;
        ControlServicePort = request.ControlServicePort;
        WebSecurity = request.WebSecurity;
        VideoOverlayCompositing = request.VideoOverlayCompositing;
        UseNativeWebView = request.UseNativeWebView;
        RestartApp = request.RestartApp;
        EnableAudienceMeasurement = request.EnableAudienceMeasurement;
        AudienceInstallationId = request.AudienceInstallationId;
        AudienceControllerHost = request.AudienceControllerHost;
        Cameras = request.Cameras;
        PodEnabled = request.PodEnabled;
    }
}
