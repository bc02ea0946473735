namespace Daldavex.Player.Application.DTOs.Api.Settings;

/// <summary>
/// Represents the response returned by the Get Settings endpoint.
/// </summary>
public class GetSettingsResponse
{
    /// <summary>
    /// Gets or sets the version of the settings currently stored on the server.
    /// </summary>
    public int SettingsVersion { get; set; }

    /// <summary>
    /// Gets or sets the configuration settings of the device.
    /// </summary>
    public SettingsResponse Settings { get; set; }
}
