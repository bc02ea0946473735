/*
 * Flat snapshot of every player setting, built from the domain SettingsCollection by MakeOne.
 * OverwriteResolutionSettings and VisualizationSettings are cut from it through their copy
 * constructors. UpdateSettingsRequest carries a smaller editable subset of the same fields.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;
using Mediator;

namespace Daldavex.Player.Application.DTOs.Settings;

/// <summary>
/// Implementing the Mediator IRequest interface without a response type lets a Settings instance be
/// sent as a command whose handler returns no value.
/// </summary>
public class Settings : IRequest

{
    public bool AutoLaunch { get; set; }
    public bool AutoRestart { get; set; }
    public bool AutoUpdateWindows { get; set; }
    public string? AutoRestartTime { get; set; }
    public bool AutoUpdate { get; set; }
    public bool AvoidSpecialKeys { get; set; }
    public int BeatTime { get; set; }
    public bool EnableBackground { get; set; }
    public bool ContentEventsLogging { get; set; }
    /// <summary>
    /// Never null on a new instance. It starts as an empty list, and MakeOne also falls back to an
    /// empty list.
    /// </summary>
    public List<CameraSettings> Cameras { get; set; } = new();
    /// <summary>
    /// These non-nullable strings start as null! only to quiet the nullable checker. On a bare new
    /// Settings() they are really null until MakeOne or a caller assigns them. The same applies to
    /// LandscapeBackgroundMedia, LockPassword, PortraitBackgroundMedia, StorageLocation, WebHost
    /// and WebScheme.
    /// </summary>
    public string DeviceName { get; set; } = null!;
    public int Height { get; set; }
    public int HardwareAngleRotation { get; set; }
    public bool HardwareRotation { get; set; }
    public bool HideOnKeyboardInteraction { get; set; }
    public bool HideOnMouseInteraction { get; set; }
    public int IdleTime { get; set; }
    public bool KeepScreenAwake { get; set; }
    /// <summary>
    /// PivotX and PivotY, together with Width, Height and OverwriteResolution, are the five values
    /// OverwriteResolutionSettings copies out.
    /// </summary>
    public int PivotX { get; set; }
    public int PivotY { get; set; }
    public string LandscapeBackgroundMedia { get; set; } = null!;
    public bool LockSettings { get; set; }
    public string LockPassword { get; set; } = null!;
    public bool OverwriteResolution { get; set; }
    public string PortraitBackgroundMedia { get; set; } = null!;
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
    public int PodFrequency { get; set; }
    public int PodInterval { get; set; }
    /// <summary>
    /// Starts as an empty HashSet rather than null. The IReadOnlySet type keeps code holding a
    /// Settings from adding days through this property.
    /// </summary>
    public IReadOnlySet<DayOfWeek> PodValidDays { get; set; } = new HashSet<DayOfWeek>();
    public DateTime? PodStartDate { get; set; }
    /// <summary>
    /// Filled by MakeOne from the aggregate's LastStartDateTime. It is the only field whose source
    /// name differs.
    /// </summary>
    public DateTime? LastStartDate { get; set; }
    public int PodRetentionLocalDays { get; set; }
    public int PodRetentionCloudDays { get; set; }
    public OperationHours? OperationHours { get; set; }

    /// <summary>
    /// Builds the DTO field by field from the aggregate. Values are not validated or converted, and
    /// Cameras is the only field with a null fallback.
    /// </summary>
    public static Settings MakeOne(SettingsCollection settingsCollection)
    {
        // Each camera is rebuilt as a new CameraSettings with all twelve fields copied, including
        // Id. Edits to this list or its items therefore do not change the aggregate's camera
        // objects. A null aggregate Cameras yields an empty list instead of a null one.
        var settings = new Settings()
        {
            AutoLaunch = settingsCollection.AutoLaunch,
            AutoUpdateWindows = settingsCollection.AutoUpdateWindows,
            AutoRestart = settingsCollection.AutoRestart,
            AutoRestartTime = settingsCollection.AutoRestartTime,
            AutoUpdate = settingsCollection.AutoUpdate,
            AvoidSpecialKeys = settingsCollection.AvoidSpecialKeys,
            BeatTime = settingsCollection.BeatTime,
            EnableBackground = settingsCollection.EnableBackground,
            ContentEventsLogging = settingsCollection.ContentEventsLogging,
            Cameras = settingsCollection.Cameras?.Select(cameraSettings => new CameraSettings()
            {
                Id = cameraSettings.Id,
                Name = cameraSettings.Name,
                SourceType = cameraSettings.SourceType,
                Url = cameraSettings.Url,
                CropX = cameraSettings.CropX,
                CropY = cameraSettings.CropY,
                CropWidth = cameraSettings.CropWidth,
                CropHeight = cameraSettings.CropHeight,
                DelaySeconds = cameraSettings.DelaySeconds,
                TimeoutSeconds = cameraSettings.TimeoutSeconds,
                SourceWidth = cameraSettings.SourceWidth,
                SourceHeight = cameraSettings.SourceHeight
            }).ToList() ?? new List<CameraSettings>(),
            OverwriteResolution = settingsCollection.OverwriteResolution,
            DeviceName = settingsCollection.DeviceName,
            Height = settingsCollection.Height,
            HardwareAngleRotation = settingsCollection.HardwareAngleRotation,
            HardwareRotation = settingsCollection.HardwareRotation,
            HideOnKeyboardInteraction = settingsCollection.HideOnKeyboardInteraction,
            HideOnMouseInteraction = settingsCollection.HideOnMouseInteraction,
            IdleTime = settingsCollection.IdleTime,
            KeepScreenAwake = settingsCollection.KeepScreenAwake,
            LandscapeBackgroundMedia = settingsCollection.LandscapeBackgroundMedia,
            LockSettings = settingsCollection.LockSettings,
            LockPassword = settingsCollection.LockPassword,
            PivotX = settingsCollection.PivotX,
            PivotY = settingsCollection.PivotY,
            PortraitBackgroundMedia = settingsCollection.PortraitBackgroundMedia,
            ShowContextMenu = settingsCollection.ShowContextMenu,
            ShowInTaskBar = settingsCollection.ShowInTaskBar,
            ShowNotifications = settingsCollection.ShowNotifications,
            ShowStartupSummary = settingsCollection.ShowStartupSummary,
            StorageLocation = settingsCollection.StorageLocation,
            TopMost = settingsCollection.TopMost,
            UserEventsLogging = settingsCollection.UserEventsLogging,
            WebHost = settingsCollection.WebHost,
            WebPort = settingsCollection.WebPort,
            WebScheme = settingsCollection.WebScheme,
            Width = settingsCollection.Width,
            ControlService = settingsCollection.ControlService,
            ControlServicePort = settingsCollection.ControlServicePort,
            WebSecurity = settingsCollection.WebSecurity,
            UseNativeWebView = settingsCollection.UseNativeWebView,
            VideoOverlayCompositing = settingsCollection.VideoOverlayCompositing,
            RestartApp = settingsCollection.RestartApp,
            EnableAudienceMeasurement = settingsCollection.EnableAudienceMeasurement,
            AudienceInstallationId = settingsCollection.AudienceInstallationId,
            AudienceControllerHost = settingsCollection.AudienceControllerHost,
            PodEnabled = settingsCollection.PodEnabled,
            PodFrequency = settingsCollection.PodFrequency,
            PodInterval = settingsCollection.PodInterval,
            PodValidDays = settingsCollection.PodValidDays,
            PodStartDate = settingsCollection.PodStartDate,
            LastStartDate = settingsCollection.LastStartDateTime,
            PodRetentionLocalDays = settingsCollection.PodRetentionLocalDays,
            PodRetentionCloudDays = settingsCollection.PodRetentionCloudDays,
            OperationHours = settingsCollection.OperationHours
        };

        return settings;
    }
}
