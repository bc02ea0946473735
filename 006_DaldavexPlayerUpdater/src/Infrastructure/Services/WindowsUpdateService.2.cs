using Daldavex.Player.Updater.Application.Services;
using System.Diagnostics;
using System.Globalization;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    public class WindowsUpdateService : IWindowsUpdateService
    {
        public void UpdateWindows()
        {
            // Every failure is swallowed, so the caller cannot tell whether the commands ran.
            try
            {
                Process process = new()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "cmd.exe",
                        Arguments = "/c WUSA.EXE /quiet /uninstall /kb:2267602 & sfc /scannow",
                        Verb = "runas",
                        UseShellExecute = true,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden
                    }
                };

                process.Start();
                process.WaitForExit();
            }
            catch (InvalidOperationException)
            { }
            catch (Exception)
            { }
        }

        public bool DisableAutoUpdateWindowsTask()
        {
            try
            {
                // /F deletes without asking; this returns true even when the task does not exist,
                // since only exceptions give false.
                string arguments = "/DELETE /TN \"DisableAutoUpdateWindows\" /F";

                ProcessStartInfo startInfo = new()
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/C schtasks " + arguments,
                    CreateNoWindow = true,
                    UseShellExecute = true
                };

                using Process process = Process.Start(startInfo);

                process.WaitForExit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool UpdateAutoUpdateWindowsTask(string autoRestartTime)
        {
            try
            {
                // The time is parsed in the current culture, so "06:00" becomes /ST 06:00; text
                // that cannot be parsed makes this return false.
                var time = DateTime.Parse(autoRestartTime, CultureInfo.CurrentCulture);

                string programPath = "daldavex_player_updater.exe";

                // /F replaces an existing task of the same name, so each run moves the daily time.
                string arguments = "/CREATE /F /SC DAILY /TN \"DisableAutoUpdateWindows\" /TR \"" + programPath + " update-windows\" /ST " + time.ToString("HH:mm", CultureInfo.InvariantCulture);

                ProcessStartInfo startInfo = new()
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/C schtasks " + arguments,
                    CreateNoWindow = true,
                    UseShellExecute = true
                };

                using Process process = Process.Start(startInfo);

                process.WaitForExit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
