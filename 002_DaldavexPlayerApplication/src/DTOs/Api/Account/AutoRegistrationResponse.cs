/*
 * Result of automatic registration: device credentials, the assigned license and settings with
 * their versions, a simplified code and a numeric registration state.
 */
using Daldavex.Player.Application.DTOs.Api.Licensing;
using Daldavex.Player.Application.DTOs.Api.Settings;

namespace Daldavex.Player.Application.DTOs.Api.Account;

public class AutoRegistrationResponse
{
    public string DevicePassword { get; set; }

    public string DeviceKey { get; set; }

    public LicenseResponse License { get; set; }

    /// <summary>
    /// The license version is a string while the settings version below is an int, so the two are
    /// not compared the same way.
    /// </summary>
    public string LicenseVersion { get; set; }

    public SettingsResponse Settings { get; set; }

    public int SettingsVersion { get; set; }

    public string SimplifiedCode { get; set; }

    /// <summary>
    /// The registration state arrives as a raw integer; no enum maps its values here.
    /// </summary>
    public int RegistrationState { get; set; }
}
