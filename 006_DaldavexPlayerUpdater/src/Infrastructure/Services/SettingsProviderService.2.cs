using Daldavex.Player.Updater.Application.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System.Diagnostics;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    public class SettingsProviderService(IServiceScopeFactory serviceScopeFactory) : ISettingsProviderService
    {
        /// <summary>
        /// Null means not yet loaded; after the first load the settings are cached for the life of
        /// the singleton.
        /// </summary>
        private Dictionary<string, dynamic?>? _configurations;

        public bool AutoRestartEnabled()
        {
            LoadConfigurationsFromRegistry();

            // Missing values, or values of another type, give false; a non-bool value throws on
            // the cast.
            if (_configurations?.TryGetValue("AutoRestartEnabled", out object? autoUpdateWindowsEnabled) == true)
                return (bool?)autoUpdateWindowsEnabled ?? false;

            // Defaults are written only while a debugger is attached, so production registries are
            // never changed.
            if (Debugger.IsAttached)
                SaveDefaultConfigurationsInRegistry();

            return false;
        }

        public bool AutoUpdateWindowsEnabled()
        {
            LoadConfigurationsFromRegistry();

            if (_configurations?.TryGetValue("AutoUpdateWindowsEnabled", out object? autoUpdateWindowsEnabled) == true)
                return (bool?)autoUpdateWindowsEnabled ?? false;

            if (Debugger.IsAttached)
                SaveDefaultConfigurationsInRegistry();

            return false;
        }

        public string GetAutoRestartTime()
        {
            LoadConfigurationsFromRegistry();

            if (_configurations?.TryGetValue("AutoRestartTime", out object? autoRestartTime) == true)
                return (string?)autoRestartTime ?? string.Empty;

            if (Debugger.IsAttached)
                SaveDefaultConfigurationsInRegistry();

            return string.Empty;
        }

        private void LoadConfigurationsFromRegistry()
        {
            if (_configurations is not null)
                return;

            try
            {
                // The dictionary is created before reading, so a failed or missing key leaves an
                // empty cache and no later call retries.
                _configurations = new Dictionary<string, dynamic?>();

                RegistryKey configuration = Registry.LocalMachine;
                RegistryKey? registryKey = configuration.OpenSubKey("Software\\Daldavex Player", false);

                if (registryKey is null)
                    return;

                string[] keys = registryKey.GetValueNames();

                foreach (string key in keys)
                    _configurations.Add(key, registryKey.GetValue(key));
            }
            catch (Exception ex)
            {
                using var scope = serviceScopeFactory.CreateScope();
                var loggerService = scope.ServiceProvider.GetRequiredService<ILoggerService>();
                loggerService.Error(ex?.Message ?? string.Empty, ex ?? new Exception());
            }
        }

        private void SaveDefaultConfigurationsInRegistry()
        {
            try
            {
                RegistryKey configuration = Registry.LocalMachine;
                RegistryKey? registryKey = configuration.OpenSubKey("Software\\Daldavex Player", true);

                if (registryKey is null)
                    return;

                var configurationsToSave = new Dictionary<string, dynamic?>
                {
                    { "TemperatureUnit", registryKey.GetValue("TemperatureUnit") },
                    { "AutoRestartEnabled", false },
                    { "AutoRestartTime", "06:00" },
                    { "AutoUpdateWindowsEnabled", false },
                };

                // Values are written directly under the key; this needs write access to HKLM.
                configurationsToSave.ToList().ForEach(config => registryKey.SetValue(config.Key, config.Value));
            }
            catch (Exception ex)
            {
                using var scope = serviceScopeFactory.CreateScope();
                var loggerService = scope.ServiceProvider.GetRequiredService<ILoggerService>();
                loggerService.Error(ex?.Message ?? string.Empty, ex ?? new Exception());
            }
        }
    }
}
