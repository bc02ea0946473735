/*
 * Declares which server-issued tasks and device properties this player handles, as a fixed list of
 * capability entries whose type fits AutoRegistrationRequest.Restrictions. Each entry has a kind,
 * either "task" or "property", a name and a supported flag. Unsupported names are listed
 * explicitly with the flag set to false rather than left out.
 */
namespace Daldavex.Player.Application.DTOs.Api.Restrictions;

internal static class RestrictionsBuilder
{
    /// <summary>
    /// Builds a new mutable collection on every call, so a caller that changes the result does not
    /// affect later calls. It holds 30 entries: 19 tasks, 10 of them supported, and 11 properties,
    /// 7 of them supported.
    /// </summary>
    internal static ICollection<RestrictionRequest> Build()
    {
        // The software rotation entries are reported as unsupported, which matches the
        // SettingsResponse rotation properties marked obsolete in favor of the hardware ones.
        return
        [
            new RestrictionRequest { Type = "task", Name = "CleanAll", Supported = true },
            new RestrictionRequest { Type = "task", Name = "CleanAllMedia", Supported = true },
            new RestrictionRequest { Type = "task", Name = "CleanData", Supported = false },
            new RestrictionRequest { Type = "task", Name = "CleanLog", Supported = true },
            new RestrictionRequest { Type = "task", Name = "CleanMedia", Supported = false },
            new RestrictionRequest { Type = "task", Name = "CleanUnusedMedia", Supported = false },
            new RestrictionRequest { Type = "task", Name = "FindDevice", Supported = true },
            new RestrictionRequest { Type = "task", Name = "ForceDownload", Supported = false },
            new RestrictionRequest { Type = "task", Name = "GoTo", Supported = true },
            new RestrictionRequest { Type = "task", Name = "Log", Supported = true },
            new RestrictionRequest { Type = "task", Name = "RequestMedia", Supported = false },
            new RestrictionRequest { Type = "task", Name = "RestartApp", Supported = true },
            new RestrictionRequest { Type = "task", Name = "RestartPlayer", Supported = true },
            new RestrictionRequest { Type = "task", Name = "RestartNotifications", Supported = false },
            new RestrictionRequest { Type = "task", Name = "ScreenOff", Supported = false },
            new RestrictionRequest { Type = "task", Name = "ScreenOn", Supported = false },
            new RestrictionRequest { Type = "task", Name = "ScreenShot", Supported = true },
            new RestrictionRequest { Type = "task", Name = "ShowApp", Supported = false },
            new RestrictionRequest { Type = "task", Name = "UpdateSoftware", Supported = true },
            new RestrictionRequest { Type = "property", Name = "AudienceMeasurement", Supported = true },
            new RestrictionRequest { Type = "property", Name = "AutoLaunch", Supported = true },
            new RestrictionRequest { Type = "property", Name = "AutoRestart", Supported = true },
            new RestrictionRequest { Type = "property", Name = "AutoRestartTime", Supported = true },
            new RestrictionRequest { Type = "property", Name = "HardwareAngleRotation", Supported = true },
            new RestrictionRequest { Type = "property", Name = "HardwareRotation", Supported = true },
            new RestrictionRequest { Type = "property", Name = "KeepScreenAwake", Supported = false },
            new RestrictionRequest { Type = "property", Name = "ProofOfDisplay", Supported = true },
            new RestrictionRequest { Type = "property", Name = "SoftwareAngleRotation", Supported = false },
            new RestrictionRequest { Type = "property", Name = "SoftwareRotation", Supported = false },
            new RestrictionRequest { Type = "property", Name = "StorageLocations", Supported = false },
        ];
    }
}
