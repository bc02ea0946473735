/*
 * Keeps the Windows auto-update task in step with the settings. With auto-restart or auto-update
 * off, it disables the task and exits with 0; otherwise it reschedules the task at the restart
 * time and runs an update.
 */
using Daldavex.Player.Updater.Application.Services;
using System.CommandLine.Invocation;

namespace Daldavex.Player.Updater.Application.Commands
{
    internal class UpdateWindowsCommandHandler(
        ISettingsProviderService providerService,
        IWindowsUpdateService windowsUpdateService,
        ILoggerService loggerService) : ICommandHandler
    {
        public int Invoke(InvocationContext context)
        {
            // Disabling sits outside the try, so an exception there is not caught here, and its
            // returned flag is not checked.
            if (!providerService.AutoRestartEnabled() || !providerService.AutoUpdateWindowsEnabled())
            {
                windowsUpdateService.DisableAutoUpdateWindowsTask();
                return 0;
            }

            try
            {
                windowsUpdateService.UpdateAutoUpdateWindowsTask(providerService.GetAutoRestartTime());
                windowsUpdateService.UpdateWindows();
            }
            catch (Exception ex)
            {
                loggerService.Error("Error in the windows update process", ex);
                return 1;
            }

            return 0;
        }

        public async Task<int> InvokeAsync(InvocationContext context)
        {
            return await Task.FromResult(Invoke(context));
        }
    }
}
