/*
 * Editable subset of Settings sent when settings are changed. It has the same names and types for
 * the fields it shares. It lacks EnableBackground, KeepScreenAwake, the two background media paths
 * and OperationHours. It also lacks every Pod field except PodEnabled.
 */
namespace Daldavex.Player.Application.DTOs.Settings;

public class UpdateSettingsRequest
{
    public bool AutoLaunch { get; set; }
    public bool AutoRestart { get; set; }
    public bool AutoUpdateWindows { get; set; }
    public string? AutoRestartTime { get; set; }
    public bool AutoUpdate { get; set; }
    public bool AvoidSpecialKeys { get; set; }
    public int BeatTime { get; set; }
    public bool ContentEventsLogging { get; set; }
    /// <summary>
    /// Non-nullable strings here default to null!, so a deserialized request that omits them leaves
    /// them null. Code reading DeviceName, LockPassword, StorageLocation, WebHost or WebScheme
    /// should not assume a value.
    /// </summary>
    public string DeviceName { get; set; } = null!;
    public int HardwareAngleRotation { get; set; }
    public bool HardwareRotation { get; set; }
    public int Height { get; set; }
    public bool HideOnKeyboardInteraction { get; set; }
    public bool HideOnMouseInteraction { get; set; }
    public int IdleTime { get; set; }
    public bool LockSettings { get; set; }
    public string LockPassword { get; set; } = null!;
    public bool OverwriteResolution { get; set; }
    public int PivotX { get; set; }
    public int PivotY { get; set; }
    public bool ShowContextMenu { get; set; }
    public bool ShowInTaskBar { get; set; }
    public bool ShowNotifications { get; set; }
    public bool ShowStartupSummary { get; set; }
    public string StorageLocation { get; set; } = null!;
    public bool TopMost { get; set; }
    public bool UserEventsLogging { get; set; }
    public string WebHost { get; set; } = null!;
    public int WebPort { get; set; }
    public string WebScheme { get; set; } = null!;
    public int Width { get; set; }
    public bool ControlService { get; set; }
    public int ControlServicePort { get; set; }
    public bool WebSecurity { get; set; }
    public bool VideoOverlayCompositing { get; set; }
    public bool UseNativeWebView { get; set; }
    public bool RestartApp { get; set; }
    public bool EnableAudienceMeasurement { get; set; }
    public string? AudienceInstallationId { get; set; }
    public string? AudienceControllerHost { get; set; }
    public bool PodEnabled { get; set; }
    /// <summary>
    /// Holds the full camera list rather than individual changes. It starts empty, so a request
    /// built without cameras carries an empty list, not null.
    /// </summary>
    public List<CameraSettings> Cameras { get; set; } = new();
}
