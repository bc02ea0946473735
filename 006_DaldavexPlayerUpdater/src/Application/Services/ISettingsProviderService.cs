namespace Daldavex.Player.Updater.Application.Services
{
    public interface ISettingsProviderService
    {
        bool AutoRestartEnabled();
        bool AutoUpdateWindowsEnabled();
        /// <summary>
        /// Returns empty text when the value is unset.
        /// </summary>
        string GetAutoRestartTime();
    }
}
