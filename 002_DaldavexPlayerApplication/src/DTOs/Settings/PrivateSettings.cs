/*
 * Device identity and version data copied from the domain SettingsCollection, kept apart from the
 * general Settings DTO.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Application.DTOs.Settings;

public class PrivateSettings
{
    public string DeviceKey { get; set; } = string.Empty;
    public string DevicePassword { get; set; } = string.Empty;
    public string InstallationId { get; set; } = string.Empty;
    public int SettingsVersion { get; set; }
    public string ApplicationVersion { get; set; } = string.Empty;
    /// <summary>
    /// Derived only from the two credentials and true only when both are non-empty. For example, a
    /// DeviceKey with an empty DevicePassword gives false.
    /// </summary>
    public bool IsRegistered => (!string.IsNullOrEmpty(DeviceKey)) && (!string.IsNullOrEmpty(DevicePassword));

    /// <summary>
    /// Copies the five fields straight across without checking them. IsRegistered reflects whatever
    /// the aggregate held.
    /// </summary>
    public static PrivateSettings MakeOne(SettingsCollection settingsCollection)
    {
        return new PrivateSettings()
        {
            DeviceKey = settingsCollection.DeviceKey,
            DevicePassword = settingsCollection.DevicePassword,
            InstallationId = settingsCollection.InstallationId,
            SettingsVersion = settingsCollection.SettingsVersion,
            ApplicationVersion = settingsCollection.ApplicationVersion,
        };
    }
}
