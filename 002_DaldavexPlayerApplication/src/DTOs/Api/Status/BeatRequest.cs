/*
 * Reports the audio, content and task versions the device has active or scheduled, along with
 * software, settings and license versions and a free-form device summary map.
 */
namespace Daldavex.Player.Application.DTOs.Api.Status;

public class BeatRequest
{
    public string ActiveAudioVersion { get; set; } = string.Empty;
    public string ActiveContentVersion { get; set; } = string.Empty;
    public string ScheduledAudioVersion { get; set; } = string.Empty;
    public string ScheduledContentVersion { get; set; } = string.Empty;
    public string ScheduledTasksVersion { get; set; } = string.Empty;
    public string SoftwareVersion { get; set; } = string.Empty;
    public Dictionary<string, object> DeviceSummary { get; set; } = [];
    /// <summary>
    /// SettingsVersion is the only numeric version; every other version here is a string that
    /// defaults to empty.
    /// </summary>
    public int SettingsVersion { get; set; }
    public string TaskVersion { get; set; } = string.Empty;
    public string LicenseVersion { get; set; } = string.Empty;
}
