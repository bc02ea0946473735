
/*
 * Startup summary of the player: name, registration, last internet and server connections,
 * license, storage, resolution, OS and application version. Each section is a nested class.
 */
namespace Daldavex.Player.Application.DTOs.Startup;

public class PlayerStatus
{
    /// <summary>
    /// Marking these members required means any object initializer must set all ten, or the code
    /// does not compile.
    /// </summary>
    public required string Name { get; set; }
    public required bool ShowStartupSummary { get; set; }
    public required bool IsRegistered { get; set; }
    public required ConnectionInfo LastInternetConnection { get; set; }
    public required ConnectionInfo LastServerConnection { get; set; }
    public required LicenseInfo License { get; set; }
    public required StorageInfo Storage { get; set; }
    public required ResolutionInfo Resolution { get; set; }
    public required OperativeSystemInfo OperativeSystem { get; set; }
    public required ApplicationVersionInfo ApplicationInfo { get; set; }

    // Visualization settings
    public bool UseNativeWebView { get; set; }

    /// <summary>
    /// Dates here and in LicenseInfo are plain strings, so formatting happens before this object is
    /// filled. Alert is an independent flag and is not derived from the date.
    /// </summary>
    public class ConnectionInfo
    {
        public required string ConnectionDate { get; set; }
        public bool Alert { get; set; }
    }

    /// <summary>
    /// Expired is set separately from ExpirationDate. Nothing here computes one from the other.
    /// </summary>
    public class LicenseInfo
    {
        public required string Type { get; set; }
        public required string ExpirationDate { get; set; }
        public bool Expired { get; set; }
    }

    /// <summary>
    /// Available, Total and Alert are independent values. Alert is not calculated from the two
    /// sizes in this class.
    /// </summary>
    public class StorageInfo
    {
        public long Available { get; set; }
        public long Total { get; set; }
        public bool Alert { get; set; }
    }

    public class ResolutionInfo
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class OperativeSystemInfo
    {
        public required string OS { get; set; }
    }

    /// <summary>
    /// NewVersionAvailable defaults to false unless the builder sets it.
    /// </summary>
    public class ApplicationVersionInfo
    {
        public required string ApiUrl { get; set; }
        public required string BaseDomain { get; set; }
        public required string CurrentVersion { get; set; }
        public bool NewVersionAvailable { get; set; }
    }
}
