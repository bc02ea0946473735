namespace Daldavex.Player.Updater.Application.Services
{
    public interface IWindowsUpdateService
    {
        void UpdateWindows();
        /// <summary>
        /// Both return false only on an exception.
        /// </summary>
        bool DisableAutoUpdateWindowsTask();
        bool UpdateAutoUpdateWindowsTask(string autoRestartTime);
    }
}
