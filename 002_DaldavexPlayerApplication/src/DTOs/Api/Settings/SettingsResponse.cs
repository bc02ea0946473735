namespace Daldavex.Player.Application.DTOs.Api.Settings;

/// <summary>
/// Represents the configuration settings of a device as returned by the API.
/// </summary>
public class SettingsResponse
{
    /// <summary>
    /// Gets or sets a value indicating whether the display resolution is overridden by the user.
    /// When true, the Width and Height values are used for rendering instead of the detected screen resolution.
    /// </summary>
    public bool OverwriteResolution { get; set; }

    /// <summary>
    /// Gets or sets the width of the rendering area in pixels.
    /// Only used when <see cref="OverwriteResolution"/> is true.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Gets or sets the height of the rendering area in pixels.
    /// Only used when <see cref="OverwriteResolution"/> is true.
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Gets or sets the X coordinate of the rendering pivot point within the screen.
    /// </summary>
    public int PivotX { get; set; }

    /// <summary>
    /// Gets or sets the Y coordinate of the rendering pivot point within the screen.
    /// </summary>
    public int PivotY { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the application automatically restarts at the scheduled <see cref="AutoRestartTime"/>.
    /// </summary>
    public bool AutoRestart { get; set; }

    /// <summary>
    /// Gets or sets the time of day (HH:mm format) at which the application auto-restarts when <see cref="AutoRestart"/> is enabled.
    /// </summary>
    public string AutoRestartTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the application checks for and applies software updates automatically.
    /// </summary>
    public bool AutoUpdate { get; set; }

    /// <summary>
    /// Gets or sets the interval in milliseconds between heartbeat messages sent to the server.
    /// </summary>
    public int BeatTime { get; set; }

    /// <summary>
    /// Gets or sets the display rotation angle (in degrees) applied by the hardware compositor.
    /// </summary>
    public int HardwareAngleRotation { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether display rotation is applied at the hardware level.
    /// </summary>
    public bool HardwareRotation { get; set; }

    /// <summary>
    /// Gets or sets the password protecting the device settings UI. Only meaningful when <see cref="LockSettings"/> is true.
    /// </summary>
    public string LockPassword { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether access to the device settings UI requires a password.
    /// </summary>
    public bool LockSettings { get; set; }

    /// <summary>
    /// Gets or sets the display name assigned to the device in the management platform.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the device displays desktop notifications.
    /// </summary>
    public bool ShowNotifications { get; set; }

    /// <summary>
    /// Gets or sets the display rotation angle (in degrees) applied in software.
    /// </summary>
    [Obsolete("This property is not longer used. Use HardwareAngleRotation instead")]
    public int SoftwareAngleRotation { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether display rotation is applied in software.
    /// </summary>
    [Obsolete("This property is not longer used. Use HardwareRotation instead")]
    public bool SoftwareRotation { get; set; }

    /// <summary>
    /// Gets or sets the file system path where content files are stored on disk.
    /// </summary>
    public string StorageLocation { get; set; }

    /// <summary>
    /// Gets or sets the TCP port of the local embedded web server.
    /// </summary>
    public int WebServerPort { get; set; }

    /// <summary>
    /// Gets or sets the URL protocol ("http" or "https") of the local embedded web server.
    /// </summary>
    public string WebServerProtocol { get; set; }

    /// <summary>
    /// Gets or sets the base URL prefix used by the local embedded web server.
    /// </summary>
    public string WebServerUrl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether content playback events are logged.
    /// </summary>
    public bool ContentEventsLogging { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether user interaction events are logged.
    /// </summary>
    public bool UserEventsLogging { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the application launches automatically when the operating system starts.
    /// </summary>
    public bool AutoLaunch { get; set; }

    /// <summary>
    /// Gets or sets the number of seconds of inactivity after which the device is considered idle.
    /// </summary>
    public int IdleTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the screen is kept awake to prevent the display from sleeping.
    /// </summary>
    public bool KeepScreenAwake { get; set; }

    /// <summary>
    /// Gets or sets the TCP port used for device-to-device synchronization communication.
    /// </summary>
    public int SynchronizationPort { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this device is the synchronization master in a display group.
    /// </summary>
    public bool IsMaster { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the server is allowed to trigger immediate content downloads on the device.
    /// </summary>
    public bool AllowForcedDownloads { get; set; }

    /// <summary>
    /// Gets or sets the media file identifier used as the landscape-oriented background for the rendering canvas.
    /// </summary>
    public string LandscapeBackgroundMedia { get; set; }

    /// <summary>
    /// Gets or sets the media file identifier used as the portrait-oriented background for the rendering canvas.
    /// </summary>
    public string PortraitBackgroundMedia { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether maintenance mode is active, which suspends content playback.
    /// </summary>
    public bool MaintenanceMode { get; set; }

    /// <summary>
    /// Gets or sets the configuration assigned to the master device in a display sync group.
    /// </summary>
    public DeviceTargetResponse MasterDevice { get; set; }

    /// <summary>
    /// Gets or sets the list of device configurations assigned to slave devices in a display sync group.
    /// </summary>
    public IEnumerable<DeviceTargetResponse> SlaveDevices { get; set; }

    /// <summary>
    /// Gets or sets the list of CDN server entries used for content downloads.
    /// </summary>
    public IEnumerable<CdnServerResponse> CdnServers { get; set; }

    /// <summary>
    /// Gets or sets the list of timed download schedules that instruct the device when content should be fetched.
    /// </summary>
    public IEnumerable<DownloadScheduleResponse> DownloadSchedules { get; set; }

    /// <summary>
    /// Gets or sets a dictionary of additional custom key-value settings not modeled as explicit properties.
    /// </summary>
    public Dictionary<string, string> CustomSettings { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether visual transitions between playlist items are allowed by the player.
    /// </summary>
    public bool IsTransitionsAllowed { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the background color of the rendering canvas is applied.
    /// </summary>
    public bool EnableBackground { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the Proof of Display (PoD) capture feature is enabled.
    /// </summary>
    public bool PodEnabled { get; set; }

    /// <summary>
    /// Gets or sets the minimum interval in seconds between consecutive PoD captures.
    /// </summary>
    public int PodFrequency { get; set; }

    /// <summary>
    /// Gets or sets the maximum interval in seconds between consecutive PoD captures.
    /// </summary>
    public int PodInterval { get; set; }

    /// <summary>
    /// Gets or sets the comma-separated list of weekdays on which PoD captures are performed.
    /// </summary>
    public string PodDays { get; set; }

    /// <summary>
    /// Gets or sets the date from which PoD captures are active.
    /// </summary>
    public string PodStartDate { get; set; }

    /// <summary>
    /// Gets or sets the number of days to retain PoD capture files locally before deletion.
    /// </summary>
    public int PodRetentionLocalDays { get; set; }

    /// <summary>
    /// Gets or sets the number of days to retain PoD capture files in cloud storage.
    /// </summary>
    public int PodRetentionCloudDays { get; set; }

    /// <summary>
    /// Gets or sets the weekly operation hour schedule defining on/off times for display and capture.
    /// </summary>
    public OperationHoursResponse OperationHours { get; set; }
}
