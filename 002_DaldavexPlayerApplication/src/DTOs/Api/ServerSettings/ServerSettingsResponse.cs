namespace Daldavex.Player.Application.DTOs.Api.ServerSettings;

/// <summary>
/// Describes the response containing the server settings valid for the tenant.
/// </summary>
public class ServerSettingsResponse
{
    /// <summary>
    /// Gets or sets the the base domain for the server.
    /// </summary>
    public string BaseDomain { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the CDN server domain where all assets will point to.
    /// </summary>
    public string CdnUrl { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the Websocket server URL.
    /// </summary>
    public string WebsocketUrl { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the server settings version in the control system.
    /// </summary>
    public int SettingsVersion { get; set; }

    /// <summary>
    /// Joins the base domain, CDN URL, settings version and websocket URL with pipes for one-line
    /// logging.
    /// </summary>
    public override string ToString()
    {
        return $"{BaseDomain} | {CdnUrl} | SettingsVersion: {SettingsVersion} | {WebsocketUrl}";
    }
}
