/*
 * Exposes the general, private, server and custom key-value settings together with registration
 * state, and offers Refresh to update them.
 */
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services;

public interface ISettingsProviderService
{
    Settings Settings { get; }
    PrivateSettings PrivateSettings { get; }
    ServerSettings ServerSettings { get; }
    Dictionary<string, string> CustomSettings { get; }
    bool IsRegistered { get; }

    void Refresh();
}
