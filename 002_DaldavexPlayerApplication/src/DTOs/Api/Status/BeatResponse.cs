/*
 * Answers a status exchange with one changed flag and one new version per area, and renders the
 * areas that changed as a single log line. SettingsChanged pairs with the integer SettingsVersion,
 * and every other flag pairs with a string version.
 */
namespace Daldavex.Player.Application.DTOs.Api.Status;

public class BeatResponse
{
    public bool AudioChanged { get; set; }
    public bool ContentChanged { get; set; }
    public bool ScheduledContentChanged { get; set; }
    public bool ScheduledAudioChanged { get; set; }
    public bool ScheduledTasksChanged { get; set; }
    public bool SettingsChanged { get; set; }
    /// <summary>
    /// Because this is an int, an absent value reads as 0, while the string versions default to
    /// empty.
    /// </summary>
    public int SettingsVersion { get; set; }
    public bool SoftwareChanged { get; set; }
    public bool LicenseChanged { get; set; }
    public bool TaskChanged { get; set; }

    public string AudioVersion { get; set; } = string.Empty;
    public string ContentVersion { get; set; } = string.Empty;
    public string ScheduledContentVersion { get; set; } = string.Empty;
    public string ScheduledAudioVersion { get; set; } = string.Empty;
    public string ScheduledTasksVersion { get; set; } = string.Empty;
    public string SoftwareVersion { get; set; } = string.Empty;
    public string LicenseVersion { get; set; } = string.Empty;
    public string TaskVersion { get; set; } = string.Empty;

    /// <summary>
    /// Each of the nine parts adds text only when its flag is true and an empty string otherwise,
    /// but the parts are always joined by single spaces with one trailing space. The audio part is
    /// the only one without a leading "| ". For example, if only ContentChanged is set and
    /// ContentVersion is "v2", the result is a space, then "| Content changed -&gt; v2", then eight
    /// spaces.
    /// </summary>
    public override string ToString()
    {
        return
            $"{(AudioChanged ? "Audio changed -> " + 
                               AudioVersion
                : "")} {(ContentChanged ? "| Content changed -> " + 
                                          ContentVersion
                : "")} {(ScheduledContentChanged ? "| Scheduled content changed -> " 
                                                   + ScheduledContentVersion 
                : "")} {(ScheduledAudioChanged ? "| Scheduled audio changed -> " 
                                                 + ScheduledAudioVersion 
                : "")} {(ScheduledTasksChanged ? "| Scheduled tasks changed -> " 
                                                 + ScheduledTasksVersion 
                : "")} {(SettingsChanged ? $"| Settings changed -> {SettingsVersion}" 
                : "")} {(SoftwareChanged ? "| Software changed -> " 
                                           + SoftwareVersion 
                : "")} {(LicenseChanged ? "| License changed -> " 
                                          + LicenseVersion 
                : "")} {(TaskChanged ? "| Task changed -> " 
                                       + TaskVersion 
                : "")} ";
    }
}
