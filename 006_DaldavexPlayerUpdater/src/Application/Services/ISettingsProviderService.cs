namespace Daldavex.Player.Updater.Application.Services
{
    public interface ISettingsProviderService
    {
        bool AutoRestartEnabled();
        bool AutoUpdateWindowsEnabled();
        /// <summary>
        /// Returns "03:00" when the value is unset.
        /// </summary>
        string GetAutoRestartTime();
    }
}
