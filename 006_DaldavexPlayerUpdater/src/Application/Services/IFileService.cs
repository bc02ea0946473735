/*
 * Deletes folders and copies or clears folder contents, with file, directory and extension
 * exceptions passed alike to clearing and copying.
 */
namespace Daldavex.Player.Updater.Application.Services
{
    public interface IFileService
    {
        void DeleteDirectory(string path);
        void DeleteFiles(string path, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions);
        void Copy(string sourceDirectory, string targetDirectory, string[] fileExceptions, string[] directoryExceptions, string[] extensionExceptions);
    }
}
