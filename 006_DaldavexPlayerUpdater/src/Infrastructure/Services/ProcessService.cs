using System.Diagnostics;
using System.Management;
using Daldavex.Player.Updater.Application.Services;

namespace Daldavex.Player.Updater.Infrastructure.Services;

public class ProcessService : IProcessService
{
    private readonly ILoggerService _loggerService;

    public ProcessService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    public void Stop(string[] processes)
    {
        foreach (string processName in processes)
        {
            if (string.IsNullOrEmpty(processName)) continue;

            Process[] appsOpen = Process.GetProcessesByName(processName);

            if (appsOpen.Length == 0) continue;

            foreach (Process process in appsOpen)
            {
                // Matching names may include the updater itself, which must not kill itself.
                if (process.ProcessName.Equals("Daldavex.Player.Updater")) continue;
                KillProcessAndChildren(process.Id);
            }
        }
    }

    public void Start(string[] listApps)
    {
        foreach (string app in listApps)
        {
            if (string.IsNullOrEmpty(app)) continue;

            FileInfo executableApp = new FileInfo(app);

            if (!executableApp.Exists)
            {
                _loggerService.Info(executableApp.Name + " doesn't exist");
                continue;
            }

            _loggerService.Info("Starting " + executableApp.Name);
            // The working directory is the executable's folder so the app resolves relative paths
            // as if launched from there.
            Process.Start(new ProcessStartInfo
            {
                WorkingDirectory = Path.GetDirectoryName(app),
                FileName = app,
            });
        }
    }

    /// <summary>
    /// Children are killed first, depth-first, so the tree is found through WMI while parents still
    /// exist; killing a parent first would leave orphaned children.
    /// </summary>
    private void KillProcessAndChildren(int processId)
    {
        // Id 0 is the System Idle Process, and its WMI children would include unrelated processes.
        if (processId == 0)
        {
            return;
        }

        using ManagementObjectSearcher searcher = new ManagementObjectSearcher
            ("Select * From Win32_Process Where ParentProcessID=" + processId);

        using ManagementObjectCollection collection = searcher.Get();
        foreach (ManagementObject @object in collection)
        {
            KillProcessAndChildren(Convert.ToInt32(@object["ProcessID"]));
        }

        try
        {
            Process proc = Process.GetProcessById(processId);
            // The updater may be a child of a player process, so it is skipped here as well.
            if (proc.ProcessName.Equals("Daldavex.Player.Updater")) return;

            _loggerService.Info($"Killing process {proc.ProcessName} with Id={proc.Id}");
            proc.Kill();
            proc.WaitForExit();
        }
        catch
        {
            _loggerService.Warn($"Process {processId} already exited.");
        }
    }
}
