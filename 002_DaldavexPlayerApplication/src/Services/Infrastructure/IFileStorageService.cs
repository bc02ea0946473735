/*
 * Central access to the player's storage. It reports total and available space and a low-space
 * alert flag, and builds paths for the executables, logs, media, screenshots, backgrounds, web
 * apps and proof-of-display captures. It also creates, copies and deletes files, and wipes media,
 * logs or web apps in bulk.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IFileStorageService
{
    long TotalStorage { get; }
    long AvailableStorage { get; }
    bool MinimumAvailableStorageAlert { get; }

    Task InitializeAsync(CancellationToken cancellationToken);
    void CreateFolderStructure();

    string GetCurrentExecutionDirectory();
    string GetApplicationExecutionPath();
    string GetLauncherExecutionDirectory();
    string GetLauncherExecutionPath();
    string GetLogDirectory();
    string GetMediaDirectory();
    FileStream CreateFile(string path);
    bool DeleteFile(string path);
    bool FileExist(string path);
    long GetFileLength(string path);
    string GetWebPlayerDirectory();
    string GetScreenshotFilePath();
    string GetProofOfDisplayCaptureFilePath(Guid captureId);
    /// <summary>
    /// Takes the set of capture ids still in use; captures outside that set count as orphans.
    /// </summary>
    void DeleteOrphanProofOfDisplayCaptures(IReadOnlySet<Guid> referencedCaptureIds);
    string GetLogFilePath();
    string GetTemporalLogFilePath();
    bool CopyFile(string sourcePath, string targetPath);
    string GetWebCacheFolder();
    string GetUpdaterApplicationPath();
    string GetUpdatePackageFileName(string code);
    string GetApplicationExecutableName();
    void DeleteAllMedia();
    void DeleteLog();
    string GetDefaultLandscapeBackgroundFilePath();
    string GetDefaultPortraitBackgroundFilePath();
    string GetBackgroundFilePath(string fileName);
    string GetBrowserExtensionDirectory();
    /// <summary>
    /// Falls back to index.html as the entry file when the caller names none.
    /// </summary>
    string GetWebAppEntryPoint(string webAppName, string defaultEntryFile = "index.html");
    string GetWebAppsRootFolder();
    string GetWebAppZipPath(Guid webAppId);
    string GetWebAppExtractedFolderPath(Guid webAppId);
    void DeleteAllWebApps();
}
