namespace Daldavex.Player.Application.DTOs.Api.Settings;

/// <summary>
/// Represents the request payload to update an individual communication endpoint's setting.
/// </summary>
public class UpdateEndpointSettingRequest
{
    /// <summary>
    /// Gets or sets the endpoint (CDN or API) identifier for which the setting should be updated.
    /// </summary>
    public string EndpointId { get; set; } = string.Empty;

    /// <summary>
    /// True if the endpoint is App.
    /// Otherwise, the CDN.
    /// </summary>
    public bool App { get; set; }
}
