/*
 * Uses the Windows Update Agent through late-bound COM calls to find, download and install pending
 * updates, then forces an immediate reboot. It also replaces or removes a daily scheduled task
 * that reruns this updater with the update-windows argument. UpdateWindows runs in a fixed order:
 * search, download, accept licences, install, log the result, restart. The two task methods start
 * cmd.exe and report success only when it exits with code 0. All three public methods log
 * exceptions instead of throwing them.
 */
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Daldavex.Player.Updater.Application.Services;

namespace Daldavex.Player.Updater.Infrastructure.Services;

internal class WindowsUpdateService : IWindowsUpdateService
{
    private readonly ILoggerService _loggerService;
    private const int OrcFailedResultCode = 4;
    private const int OrcAbortedResultCode = 5;

    public WindowsUpdateService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    public void UpdateWindows()
    {
        try
        {
            dynamic session = Activator.CreateInstance(Type.GetTypeFromProgID("Microsoft.Update.Session"));
            dynamic searcher = session.CreateUpdateSearcher();
            // The criteria select updates that are not installed, with any deployment action.
            dynamic searchResult = searcher.Search("IsInstalled=0 And DeploymentAction=*");

            int updateCount = searchResult.Updates.Count;
            _loggerService.Info($"Found {updateCount} updates.");

            // A reboot still happens when nothing is pending.
            if (updateCount == 0)
            {
                RestartWindows();
                return;
            }

            _loggerService.Info("Starting download of updates.");
            dynamic downloader = session.CreateUpdateDownloader();
            // The installer below is given this same search collection, so only what was
            // downloaded here gets installed.
            downloader.Updates = searchResult.Updates;
            downloader.Download();

            _loggerService.Info("Starting installation of updates.");
            dynamic installer = session.CreateUpdateInstaller();
            installer.ForceQuiet = true;
            installer.Updates = searchResult.Updates;

            foreach (var update in installer.Updates)
            {
                _loggerService.Info($"Update: {update.Title}");
                // Licences are accepted up front so that the quiet install does not stop to ask
                // for them.
                update.AcceptEula();
            }

            dynamic installResult = installer.Install();

            // Any other result code, including partial success, is logged as success. The reboot
            // follows either way.
            if (installResult.ResultCode == OrcFailedResultCode || installResult.ResultCode == OrcAbortedResultCode)
                _loggerService.Warn("Windows update installation failed or was aborted.");
            else
                _loggerService.Info("Windows update installation completed successfully.");

            RestartWindows();
        }
        catch (Exception ex)
        {
            // An exception thrown before RestartWindows means no reboot happens.
            _loggerService.Error("Error updating Windows: " + ex.Message, ex);
        }
    }

    private void RestartWindows()
    {
        _loggerService.Info("Restarting system to apply updates.");
        // The -f flag forces applications closed, -r restarts and -t 0 removes the delay. The
        // started process is not awaited.
        Process.Start(new ProcessStartInfo
        {
            FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\shutdown.exe"),
            Arguments = "-f -r -t 0 -d p:2:4",
            WindowStyle = ProcessWindowStyle.Hidden,
            CreateNoWindow = true
        });
    }

    public bool DisableAutoUpdateWindowsTask()
    {
        try
        {
            // The runas verb needs UseShellExecute. A declined elevation prompt throws and ends in
            // the catch below, returning false.
            using var process = Process.Start(new ProcessStartInfo
            {
                FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\cmd.exe"),
                Arguments = "/c schtasks /delete /tn Zenvetra-Adm-AutoUpdateWindows /f",
                UseShellExecute = true,
                Verb = "runas",
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            });

            process?.WaitForExit();

            // A null process compares as null, not 0, so it gives false.
            return process?.ExitCode == 0;
        }
        catch (Exception ex)
        {
            _loggerService.Error("Error disabling auto update windows scheduled task", ex);
            return false;
        }
    }

    public bool UpdateAutoUpdateWindowsTask(string autoRestartTime)
    {
        try
        {
            // Only the shape is checked, such as 3:30 or 03:30:00. A value like 99:99 passes here
            // and is left to schtasks to reject, which gives a nonzero exit.
            if (autoRestartTime == null || !Regex.IsMatch(autoRestartTime, @"^\d{1,2}:\d{2}(:\d{2})?$"))
            {
                _loggerService.Error("Invalid auto restart time for auto update windows scheduled task", null);
                return false;
            }

            var builder = new StringBuilder();
            string updaterApplicationPath = GetUpdaterApplicationPath();

            // The delete hides its error output and is joined with a single &, so the create runs
            // even when no task existed yet.
            builder.Append("schtasks /delete /tn Zenvetra-Adm-AutoUpdateWindows /f 2>nul & ");
            builder.Append("schtasks /create /tn Zenvetra-Adm-AutoUpdateWindows /f ");
            builder.Append("/rl HIGHEST ");
            builder.Append($"/sc daily /st {autoRestartTime} ");
            // The task action is quoted, and its inner quotes are escaped for cmd. Set-Location
            // makes the relative .\ executable path below resolve inside the updater folder.
            builder.Append(
                $"/tr \"powershell -WindowStyle Hidden -Command \\\"Set-Location -Path '{Path.GetDirectoryName(updaterApplicationPath)}'; ");
            builder.Append(".\\Daldavex.Player.Updater.exe update-windows\\\"\"");
            
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\cmd.exe");
            processStartInfo.Arguments = $"/c {builder}";
            processStartInfo.UseShellExecute = true;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            using var process = Process.Start(processStartInfo);

            process?.WaitForExit();

            return process?.ExitCode == 0;
        }
        catch (Exception ex)
        {
            _loggerService.Error("Error updating auto update windows scheduled task", ex);
            return false;
        }
    }
    
    /// <summary>
    /// Builds the path from the parent of this assembly's folder, e.g. C:\App\Current\x.dll gives
    /// C:\App\UpdaterV3\Daldavex.Player.Updater.exe.
    /// </summary>
    private static string GetUpdaterApplicationPath()
    {
        // Taking LocalPath from a Uri turns the assembly location into a plain file system path
        // before its folder's parent is taken.
        return Path.Combine(
            Directory.GetParent(
                    new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath).DirectoryName)
                    ?.FullName,
            "UpdaterV3",
            "Daldavex.Player.Updater.exe"
        );
    }
}
