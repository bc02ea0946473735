namespace Daldavex.Player.Application.DTOs.Api.Licensing;

/// <summary>
/// Describes the response containing the license assigned to a device.
/// </summary>
public class LicenseResponse
{
    /// <summary>
    /// Gets or sets the type of product the license applies to.
    /// </summary>
    public required string ProductType { get; set; }

    /// <summary>
    /// Gets or sets the type of the license.
    /// </summary>
    public required string LicenseType { get; set; }

    /// <summary>
    /// Gets or sets the date until which the license is valid.
    /// </summary>
    public required DateTime ExpirationDate { get; set; }

    /// <summary>
    /// Gets or sets the state of the license.
    /// </summary>
    public required string LicenseState { get; set; }

    /// <summary>
    /// Formats the license as one log line. The leading pipe lets it follow other text.
    /// </summary>
    public override string ToString()
    {
        // ExpirationDate uses the current culture's default format, so the logged text varies by
        // machine.
        return $"| Product: {ProductType} | {LicenseType} | {LicenseState} | Valid until: {ExpirationDate}";
    }
}
