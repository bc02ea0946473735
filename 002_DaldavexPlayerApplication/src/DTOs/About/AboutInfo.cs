/*
 * Groups seven descriptive strings about the app, its server endpoints, the device, its license
 * and the screen resolution; an object initializer must set every one, since all are required.
 */
namespace Daldavex.Player.Application.DTOs.About;

public class AboutInfo
{
    public required string AppVersion { get; set; }

    public required string ApiUrl { get; set; }

    public required string BaseDomain { get; set; }

    public required string DeviceName { get; set; }

    public required string LicenseType { get; set; }

    /// <summary>
    /// The expiry is kept as text here, unlike the DateTime used in LicenseResponse.
    /// </summary>
    public required string LicenseExpirationDate { get; set; }

    public required string Resolution { get; set; }
}
