using Daldavex.Player.Updater.Application.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    public class FileService(IServiceScopeFactory serviceScopeFactory) : IFileService
    {
        public void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// Any failure is logged and swallowed, so the update continues with whatever could not be
        /// deleted still in place.
        /// </summary>
        public void DeleteFiles(string path, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions)
        {
            try
            {
                // Every file at any depth is checked; a directory exception matches only a file's
                // full path, so files inside an excepted folder are still deleted unless file or
                // extension rules keep them.
                IEnumerable<string> files = Directory.EnumerateFiles(path, "*", new EnumerationOptions
                {
                    RecurseSubdirectories = true,
                    IgnoreInaccessible = true
                });

                foreach (string file in files)
                {
                    if (!Skip(file, fileExceptions, directoryExceptions, extensionExceptions))
                        File.Delete(file);
                }

                // Only top-level folders are removed, and only when their full path is not listed
                // as a directory exception.
                IEnumerable<string> directories = Directory.EnumerateDirectories(path, "*", new EnumerationOptions
                {
                    RecurseSubdirectories = false,
                    IgnoreInaccessible = true
                });

                foreach (string directory in directories)
                {
                    if (!SkipDirectory(directory, directoryExceptions))
                        Directory.Delete(directory, true);
                }
            }
            catch (Exception ex)
            {
                // The logger is resolved here rather than injected, keeping the singleton free of
                // a direct logger dependency.
                using var scope = serviceScopeFactory.CreateScope();
                var loggerService = scope.ServiceProvider.GetRequiredService<ILoggerService>();
                loggerService.Error(ex?.Message ?? string.Empty, ex ?? new Exception());
            }
        }

        public void Copy(string sourceDirectory, string targetDirectory, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions)
        {
            var diSource = new DirectoryInfo(sourceDirectory);
            var diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget, sourceDirectory, targetDirectory, fileExceptions, directoryExceptions, extensionExceptions);
        }

        /// <summary>
        /// Exception checks use the path under the target, so the same lists apply to both deleting
        /// and copying.
        /// </summary>
        private void CopyAll(
            DirectoryInfo source,
            DirectoryInfo target,
            string sourcePath,
            string targetPath,
            string[] fileExceptions,
            string[] directoryExceptions,
            string[] extensionExceptions)
        {
            if (!Directory.Exists(target.FullName))
                Directory.CreateDirectory(target.FullName);

            foreach (FileInfo file in source.GetFiles())
            {
                // Files that are kept are overwritten in the target.
                string destinationFile = Path.Combine(target.FullName, file.Name);
                string destinationPath = Path.Combine(targetPath, file.Name);

                if (!Skip(destinationPath, fileExceptions, directoryExceptions, extensionExceptions))
                    file.CopyTo(destinationFile, true);
            }

            foreach (DirectoryInfo subdir in source.GetDirectories())
            {
                string destinationSubDir = Path.Combine(target.FullName, subdir.Name);
                string destinationPath = Path.Combine(targetPath, subdir.Name);

                if (!Skip(destinationPath, fileExceptions, directoryExceptions, extensionExceptions))
                    CopyAll(subdir, Directory.CreateDirectory(destinationSubDir), destinationPath, destinationPath, fileExceptions, directoryExceptions, extensionExceptions);
            }
        }

        private bool Skip(string path, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions)
        {
            return SkipDirectory(path, directoryExceptions) || SkipFile(path, fileExceptions) || SkipExtension(path, extensionExceptions);
        }

        private bool SkipFile(string path, string[] fileExceptions)
        {
            // An empty or missing list never skips anything.
            if (fileExceptions is null || !fileExceptions.Any())
                return false;

            // Only the file name is compared, ignoring case: "Settings.ini" matches
            // "C:\\App\\settings.ini".
            return fileExceptions.Any(fileException => fileException.Equals(Path.GetFileName(path), StringComparison.OrdinalIgnoreCase));
        }

        private bool SkipDirectory(string directoryPath, string[] directoryExceptions)
        {
            if (directoryExceptions is null || !directoryExceptions.Any())
                return false;

            // The whole path must match, ignoring case; a name alone does not match.
            return directoryExceptions.Any(directoryException => directoryException.Equals(directoryPath, StringComparison.OrdinalIgnoreCase));
        }

        private bool SkipExtension(string path, string[] extensionExceptions)
        {
            if (extensionExceptions is null || !extensionExceptions.Any())
                return false;

            // The entries must include the dot, as in ".log", since Path.GetExtension returns it
            // that way.
            return extensionExceptions.Any(extension => extension.Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
        }
    }
}
