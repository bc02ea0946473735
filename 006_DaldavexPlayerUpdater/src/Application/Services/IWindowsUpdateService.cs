namespace Daldavex.Player.Updater.Application.Services
{
    public interface IWindowsUpdateService
    {
        void UpdateWindows();
        /// <summary>
        /// Both return false when the task could not be changed.
        /// </summary>
        bool DisableAutoUpdateWindowsTask();
        bool UpdateAutoUpdateWindowsTask(string autoRestartTime);
    }
}
