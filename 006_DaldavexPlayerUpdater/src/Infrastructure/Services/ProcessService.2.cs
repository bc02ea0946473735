using Daldavex.Player.Updater.Application.Services;
using System.ComponentModel;
using System.Diagnostics;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    public class ProcessService : IProcessService
    {
        /// <summary>
        /// A null list does nothing and empty entries are skipped, so a trailing ";" is harmless.
        /// </summary>
        public void Start(string[] listApps)
        {
            if (listApps == null)
                return;

            foreach (string app in listApps)
            {
                if (string.IsNullOrEmpty(app))
                    continue;

                // Each app runs from its own folder, so relative paths inside it resolve there.
                Process process = new()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = app,
                        UseShellExecute = true,
                        WorkingDirectory = Path.GetDirectoryName(app)
                    }
                };

                process.Start();
            }
        }

        public void Stop(string[] processes)
        {
            if (processes == null)
                return;

            foreach (string process in processes)
            {
                ProcessStopByName(process);
            }
        }

        private void ProcessStopByName(string processName)
        {
            try
            {
                if (string.IsNullOrEmpty(processName))
                    return;

                // Process names are looked up without ".exe", so both "player" and "player.exe"
                // work.
                processName = processName.Replace(".exe", string.Empty);

                foreach (Process proc in Process.GetProcessesByName(processName))
                {
                    // Failures to kill are ignored, so one process that cannot be stopped does not
                    // halt the update.
                    proc.Kill();
                }
            }
            catch (Win32Exception)
            { }
            catch (InvalidOperationException)
            { }
        }
    }
}
