/*
 * Starts web apps from custom settings, optionally given both previous and new settings, and reads
 * web app settings from the current or a supplied dictionary.
 */
namespace Daldavex.Player.Application.Services;

public interface IWebAppsService
{
    void StartWebAppFromCustomSettings();
    void StartWebAppFromCustomSettings(Dictionary<string, string>? previousCustomSettings, Dictionary<string, string> newCustomSettings);
    Dictionary<string, string> GetWebAppSettings();
    Dictionary<string, string> GetWebAppSettings(Dictionary<string, string> customSettings);
}
