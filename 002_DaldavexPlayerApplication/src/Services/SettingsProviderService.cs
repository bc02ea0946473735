/*
 * Serves settings views built from a settings collection that is loaded from the repository on
 * first use and then cached. Settings, PrivateSettings and ServerSettings each run MakeOne over
 * the cached collection on every access. Callers therefore see the state as of the last load until
 * Refresh reloads it.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Application.Services;

internal class SettingsProviderService(ISettingsRepository settingsRepository) : ISettingsProviderService
{
    private SettingsCollection? _settingsCollection;
    
    public Settings Settings
    {
        get
        {
            _settingsCollection ??= settingsRepository.Load();
            return Settings.MakeOne(_settingsCollection);
        }
    }

    public PrivateSettings PrivateSettings
    {
        get
        {
            _settingsCollection ??= settingsRepository.Load();
            return PrivateSettings.MakeOne(_settingsCollection);
        }
    }

    public ServerSettings ServerSettings
    {
        get
        {
            _settingsCollection ??= settingsRepository.Load();
            return ServerSettings.MakeOne(_settingsCollection);
        }
    }

    public Dictionary<string, string> CustomSettings
    {
        get
        {
            _settingsCollection ??= settingsRepository.Load();
            // Returns the cached collection's dictionary directly rather than a view built by
            // MakeOne.
            return _settingsCollection.CustomSettings;
        }
    }

    public bool IsRegistered => PrivateSettings.IsRegistered;

    public void Refresh()
    {
        // Reloads unconditionally, replacing the cache that later property reads use.
        _settingsCollection = settingsRepository.Load();
    }
}
