namespace Daldavex.Player.Application.DTOs.Api.Settings;

/// <summary>
/// Represents the request payload used to update the initial device settings.
/// </summary>
public class UpdateSettingsRequest
{
    /// <summary>
    /// Gets or sets a value indicating whether the application should start on machine boot-up.
    /// </summary>
    public bool AutoLaunch { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the application should be automatically restarting every day at a given time.
    /// </summary>
    public bool AutoRestart { get; set; }

    /// <summary>
    /// Gets or sets the time when the application will restart. Expected format for the <see cref="AutoRestartTime"/> is hh:mm.
    /// </summary>
    public string AutoRestartTime { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the application should receive updates automatically from the server, or manually.
    /// </summary>
    public bool AutoUpdate { get; set; }

    /// <summary>
    /// Gets or sets the time in milliseconds that the system will request to the server if there is a new version of the software.
    /// </summary>
    public int BeatTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether should log events occurring in the player, including the user's activities.
    /// </summary>
    public bool ContentEventsLogging { get; set; }

    /// <summary>
    /// Gets or sets the notification periodicity, in seconds, when downloading new content.
    /// </summary>
    public int DownloadProgressNotificationPeriod { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the software should use the background or hide it from the rendering canvas.
    /// </summary>
    public bool EnableBackground { get; set; }

    /// <summary>
    /// Gets or sets the angle where the screen will be rotated for Windows OS devices.
    /// </summary>
    public int HardwareAngleRotation { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the screen rotation is handled by the Windows OS devices.
    /// </summary>
    public bool HardwareRotation { get; set; }

    /// <summary>
    /// Gets or sets the screen height.
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Gets or sets the Idle time in seconds.
    /// </summary>
    public int IdleTime { get; set; }

    /// <summary>
    /// Gets or sets whether the software settings pop-up will be locked using a password.
    /// </summary>
    public bool LockSettings { get; set; }

    /// <summary>
    /// Gets or sets the password to be displayed when the settings pop-up is shown.
    /// </summary>
    public string LockPassword { get; set; }

    /// <summary>
    /// Gets or sets the name of the device.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the resolution supplied by the render device will change, or use a fixed one.
    /// </summary>
    public bool OverwriteResolution { get; set; }

    /// <summary>
    /// Gets or sets the X-caord involved in the screen rotation.
    /// </summary>
    public int PivotX { get; set; }

    /// <summary>
    /// Gets or sets the Y-caord involved in the screen rotation.
    /// </summary>
    public int PivotY { get; set; }

    /// <summary>
    /// Gets or sets the user portrait media identifier to render as background.
    /// </summary>
    public string PortraitBackgroundMedia { get; set; }

    /// <summary>
    /// Gets or sets the user landscape media identifier to render a background.
    /// </summary>
    public string LandscapeBackgroundMedia { get; set; }

    /// <summary>
    /// Gets or sets whether should show notifications using the operating system or not.
    /// </summary>
    public bool ShowNotifications { get; set; }

    /// <summary>
    /// Gets or sets whether should show the startup summary notification.
    /// </summary>
    public bool ShowStartupSummary { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether should log user events occurring during usage.
    /// </summary>
    public bool UserEventsLogging { get; set; }

    /// <summary>
    /// Gets or sets the port involved while listening.
    /// </summary>
    public int WebServerPort { get; set; }

    /// <summary>
    /// Gets or sets the URL used by the web server.
    /// </summary>
    public string WebServerUrl { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the protocol used by the web server.
    /// </summary>
    public string WebServerProtocol { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the default width component to render the content.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether should provide Proof of Display by capturing the rendering canvas.
    /// </summary>
    public bool PodEnabled { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether should collect and execute the audience measurement.
    /// </summary>
    public bool AudienceMeasurementEnabled { get; set; }

    /// <summary>
    /// Gets or sets the provider used for the audiencce measurement.
    /// </summary>
    public string AudienceMeasurementProvider { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the supported variables used as static values for the audience measurement.
    /// </summary>
    public ICollection<string> AudienceMeasurementVariables { get; set; } = [];
}
