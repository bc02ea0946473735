/*
 * Decides which web app the playback service should show, based on the WEB_APP and WEB_APP_CONFIG
 * custom settings, and raises state or settings change events on it. The parameterless overloads
 * read the provider's current custom settings with no previous values, and that case is treated as
 * player start. WEB_APP_CONFIG holds a JSON object that is parsed into a string dictionary and
 * passed along as the web app's settings.
 */
using System;
using System.Collections.Generic;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Common.Extensions;
using Newtonsoft.Json;

namespace Daldavex.Player.Application.Services;

public class WebAppsService(
    IFileStorageService fileStorageService,
    ILoggerService loggerService,
    IPlaybackService playbackService,
    ISettingsProviderService settingsProviderService) : IWebAppsService
{
    public void StartWebAppFromCustomSettings()
    {
        StartWebAppFromCustomSettings(null, settingsProviderService.CustomSettings);
    }

    public void StartWebAppFromCustomSettings(Dictionary<string, string>? previousCustomSettings, Dictionary<string, string>? newCustomSettings)
    {
        // A missing settings dictionary, a missing WEB_APP key or a missing index.html entry point
        // each raise a state change with the app disabled and every other value null.
        if (newCustomSettings is null)
        {
            playbackService.RaiseWebAppStateChangedEvent(this, new DTOs.WebApps.WebApp(false, null, null, null));
            return;
        }

        if (newCustomSettings.TryGetValue("WEB_APP", out string? webAppId))
        {
            var webAppEntryPointPath = fileStorageService.GetWebAppEntryPoint(webAppId, "index.html");
            if (fileStorageService.FileExist(webAppEntryPointPath))
            {
                var newWebAppSettings = GetWebAppSettings(newCustomSettings);
                if (previousCustomSettings is null)
                {
                    // Triggered when player starts.
                    playbackService.RaiseWebAppStateChangedEvent(this, new DTOs.WebApps.WebApp(true, webAppId, webAppEntryPointPath, newWebAppSettings));
                    return;
                }

                // When the previous settings have no WEB_APP key, previousWebAppId is null, so any
                // current id counts as a change.
                previousCustomSettings.TryGetValue("WEB_APP", out string? previousWebAppId);
                var previousWebAppSettings = GetWebAppSettings(previousCustomSettings);

                // A different web app id raises a full state change, and the same id with
                // different settings raises only a settings change. The same id with equal
                // settings raises no event at all.
                if (webAppId != previousWebAppId)
                {
                    playbackService.RaiseWebAppStateChangedEvent(this, new DTOs.WebApps.WebApp(true, webAppId, webAppEntryPointPath, newWebAppSettings));
                    return;
                }

                if (!newWebAppSettings.IsEqualsTo(previousWebAppSettings))
                {
                    playbackService.RaiseWebAppSettingsChangedEvent(this, new DTOs.WebApps.WebApp(true, webAppId, webAppEntryPointPath, newWebAppSettings));
                    return;
                }
            }
            else
            {
                loggerService.Warn($"WebApp could not be started because entry point does not exist. Entrypoint: {webAppEntryPointPath}");
                playbackService.RaiseWebAppStateChangedEvent(this, new DTOs.WebApps.WebApp(false, null, null, null));
            }
        }
        else
        {
            playbackService.RaiseWebAppStateChangedEvent(this, new DTOs.WebApps.WebApp(false, null, null, null));
        }
    }

    public Dictionary<string, string> GetWebAppSettings()
    {
        return GetWebAppSettings(settingsProviderService.CustomSettings);
    }

    public Dictionary<string, string> GetWebAppSettings(Dictionary<string, string>? customSettings)
    {
        if (customSettings is null || !customSettings.TryGetValue("WEB_APP_CONFIG", out string? webAppConfig))
        {
            return [];
        }

        try
        {
            // A JSON literal null deserializes to null and becomes an empty dictionary. Invalid
            // JSON is logged with its raw value and also yields an empty dictionary.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(webAppConfig) ?? [];
        }
        catch (Exception ex)
        {
            loggerService.Warn($"Could not deserialize WEB_APP_CONFIG value to dictionary. Value: {webAppConfig}", ex);
        }

        return [];
    }
}
