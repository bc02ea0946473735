/*
 * Runs one update pass: stops the listed processes, clears the target folder apart from the
 * excepted items, unzips the package beside itself, copies the extracted files into the target,
 * removes the package folder and restarts the apps. The steps run in that fixed order, and any
 * exception aborts the rest, is logged and yields exit code 1.
 */
using Daldavex.Player.Updater.Application.Services;
using System.CommandLine.Invocation;
using System.Reflection;

namespace Daldavex.Player.Updater.Application.Commands
{
    internal class UpdateCommandHandler(
        IProcessService processService,
        IFileService fileService,
        ICompressionService compressionService,
        ILoggerService loggerService) : ICommandHandler
    {
        /// <summary>
        /// Filled from the parsed options of the matching names; optional ones stay null when not
        /// given.
        /// </summary>
        public string Package { get; set; }
        public string Target { get; set; }
        public string Apps { get; set; }
        public string Processes { get; set; }
        public string FileExceptions { get; set; }
        public string DirectoryExceptions { get; set; }
        public string ExtensionExceptions { get; set; }

        /// <summary>
        /// Null yields an empty array and "a;b" gives two entries, while an empty string gives one
        /// empty entry.
        /// </summary>
        public string[] ListProcesses => Processes?.Split(";") ?? [];
        public string[] ListDirectoryExceptions => DirectoryExceptions?.Split(";") ?? [];
        public string[] ListFileExceptions => FileExceptions?.Split(";") ?? [];
        public string[] ListExtensionExceptions => ExtensionExceptions?.Split(";") ?? [];
        public string[] ListApps => Apps?.Split(";") ?? [];
        public string PackageDirectory => Path.GetDirectoryName(Package);

        public int Invoke(InvocationContext context)
        {
            try
            {
                LogInfo("Running Player DS Updater. Version: " + GetVersionName());

                LogInfo("Stopping processes " + Processes);
                processService.Stop(ListProcesses);

                LogInfo("Deleting previous files from " + Target);
                fileService.DeleteFiles(Target, ListFileExceptions, ListDirectoryExceptions, ListExtensionExceptions);

                LogInfo("Decompressing " + Package);
                string packageDirectory = Path.Combine(PackageDirectory, Path.GetFileNameWithoutExtension(Package));
                compressionService.Unzip(Package, packageDirectory);

                LogInfo("Copying files to " + Target);
                fileService.Copy(packageDirectory, Target, ListFileExceptions, ListDirectoryExceptions, ListExtensionExceptions);

                LogInfo("Deleting update-package files: " + packageDirectory);
                // Passes the folder that holds the package, not just the extracted subfolder.
                fileService.DeleteDirectory(PackageDirectory);

                LogInfo("Starting applications");
                processService.Start(ListApps);
            }
            catch (Exception ex)
            {
                // Steps after the failing one are skipped, so the apps are not restarted.
                loggerService.Error("Error processing update", ex);
                return 1;
            }

            return 0;
        }

        public Task<int> InvokeAsync(InvocationContext context)
        {
            return Task.FromResult(Invoke(context));
        }

        /// <summary>
        /// Frames each message between separator lines followed by a blank line; a null message is
        /// logged as empty.
        /// </summary>
        private void LogInfo(string message)
        {
            loggerService.Info("---------------------------------------------------");
            loggerService.Info(message ?? "");
            loggerService.Info("---------------------------------------------------");
            loggerService.Info(string.Empty);
        }

        public static string GetVersionName()
        {
            return
                Assembly.GetExecutingAssembly().GetName().Version?.Major +
                "." +
                Assembly.GetExecutingAssembly().GetName().Version?.Minor +
                "." +
                Assembly.GetExecutingAssembly().GetName().Version?.Build;
        }
    }
}
