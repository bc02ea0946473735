/*
 * Server endpoints (base domain, CDN URL, websocket URL) copied from the domain
 * SettingsCollection.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Application.DTOs.Settings;

public class ServerSettings
{
    public string BaseDomain { get; set; } = string.Empty;
    public string CdnUrl { get; set; } = string.Empty;
    public string WebsocketUrl { get; set; } = string.Empty;

    /// <summary>
    /// Performs a one-to-one copy with no validation. Empty values in the aggregate stay empty
    /// here.
    /// </summary>
    public static ServerSettings MakeOne(SettingsCollection settingsCollection)
    {
        return new ServerSettings()
        {
            BaseDomain = settingsCollection.BaseDomain,
            CdnUrl = settingsCollection.CdnUrl,
            WebsocketUrl = settingsCollection.WebsocketUrl,
        };
    }
}
