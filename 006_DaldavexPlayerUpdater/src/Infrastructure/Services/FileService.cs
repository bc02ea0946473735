using Daldavex.Player.Updater.Application.Services;

namespace Daldavex.Player.Updater.Infrastructure.Services;

internal class FileService : IFileService
{
    private readonly ILoggerService _loggerService;

    public FileService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    public void DeleteDirectory(string path)
    {
        var directoryInfo = new DirectoryInfo(path);
        if (directoryInfo.Exists) directoryInfo.Delete(true);
    }

    /// <summary>
    /// Only the top level of the path is filtered: a directory whose name is not excepted is
    /// removed with everything inside it, including excepted files or extensions. A missing path
    /// does nothing.
    /// </summary>
    public void DeleteFiles(string path, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions)
    {
        var directoryInfo = new DirectoryInfo(path);

        if (!directoryInfo.Exists) return;

        foreach (DirectoryInfo info in directoryInfo.GetDirectories())
        {
            if (directoryExceptions.Contains(info.Name)) continue;

            _loggerService.Info("Deleting " + info.FullName);
            // A failed delete, such as a locked file, is logged and skipped so the remaining
            // entries are still processed.
            try
            {
                info.Delete(true);
            }
            catch (Exception exception)
            {
                _loggerService.Error("Error deleting " + info.FullName, exception);
            }
        }

        foreach (FileInfo info in directoryInfo.GetFiles())
        {
            // Extensions compare against FileInfo.Extension, which includes the dot, so exceptions
            // must be given like ".log". All comparisons are case-sensitive.
            if (fileExceptions.Contains(info.Name) || extensionExceptions.Contains(info.Extension)) continue;

            _loggerService.Info("Deleting " + info.FullName);
            try
            {
                info.Delete();
            }
            catch (Exception exception)
            {
                _loggerService.Error("Error deleting " + info.FullName, exception);
            }
        }
    }

    /// <summary>
    /// Unlike DeleteFiles, the exceptions apply at every depth because the same lists are passed
    /// down the recursion. Copy failures are not caught and stop the whole copy.
    /// </summary>
    public void Copy(string sourceDirectory, string targetDirectory,  string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions)
    {
        var diSource = new DirectoryInfo(sourceDirectory);
        var diTarget = new DirectoryInfo(targetDirectory);

        Directory.CreateDirectory(diTarget.FullName);

        // Copy each file into the new directory.
        foreach (FileInfo fileInfo in diSource.GetFiles())   
        {
            if (!fileExceptions.Any(f => f == fileInfo.Name) && !extensionExceptions.Any(e => e == fileInfo.Extension))
            {
                _loggerService.Info("Copying " + fileInfo.FullName);
                fileInfo.CopyTo(Path.Combine(diTarget.FullName, fileInfo.Name), true);
            }
        }

        // Copy each subdirectory using recursion.
        foreach (DirectoryInfo directoryInfo in diSource.GetDirectories())
        {
            if (!directoryExceptions.Any(directoryException => directoryException == directoryInfo.Name))
            {
                DirectoryInfo nextTargetSubDir = diTarget.CreateSubdirectory(directoryInfo.Name);
                Copy(directoryInfo.FullName, nextTargetSubDir.FullName, fileExceptions, directoryExceptions, extensionExceptions);
            }
        }
    }
}
