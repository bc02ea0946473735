using Daldavex.Player.Updater.Application.Services;
using Microsoft.Win32;

namespace Daldavex.Player.Updater.Infrastructure.Services;

internal class SettingsProviderService : ISettingsProviderService
{
    public bool AutoRestartEnabled()
    {
        using RegistryKey? registry = GetRegistry();
        var autoRestart = registry?.GetValue("AutoRestart");

        if (autoRestart == null) return false;
        // Assumes a DWORD value; a value of another registry type makes this cast throw.
        return (int)autoRestart == 1;
    }

    public bool AutoUpdateWindowsEnabled()
    {
        using RegistryKey? registry = GetRegistry();
        var autoUpdateWindows = registry?.GetValue("AutoUpdateWindows");

        if (autoUpdateWindows == null) return false;
        return (int)autoUpdateWindows == 1;
    }

    public string GetAutoRestartTime()
    {
        using RegistryKey? registry = GetRegistry();
        var autoRestartTime = registry?.GetValue("AutoRestartTime");
        // Falls back to "03:00" when the value or key is absent.
        return autoRestartTime?.ToString() ?? "03:00";
    }

    private static RegistryKey? GetRegistry()
    {
        // Per-user settings take precedence; the machine-wide key is read only when the user key
        // does not exist, not per missing value.
        return Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Renlador\Daldavex\Settings") ??
               Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Renlador\Daldavex\Settings");
    }
}
