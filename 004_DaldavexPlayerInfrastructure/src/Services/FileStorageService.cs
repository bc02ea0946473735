/*
 * Resolves every file and folder path the player uses and keeps the on-disk layout in place. Data
 * paths are rebuilt from the current StorageLocation plus the Daldavex folder on each call.
 * Install paths sit next to the executing assembly. InitializeAsync stores a default location when
 * none is set, then calls CreateFolderStructure, which refreshes the settings before creating the
 * root and its subfolders. The remaining members are file helpers, drive-space checks on the media
 * folder and cleanup of media, logs, web apps and orphaned captures.
 */
using System.Reflection;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Common.Resources;
using Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Infrastructure.Services;

public class FileStorageService : IFileStorageService
{
    #region Aggregates

    /// <summary>
    /// Source of the current Settings; every data path is built from its StorageLocation, and
    /// Refresh reloads it.
    /// </summary>
    private readonly ISettingsProviderService _settingsProviderService;
    /// <summary>
    /// Used only by InitializeAsync to persist a default storage location.
    /// </summary>
    private readonly ISettingsRepository _settingsRepository;
    private readonly IEnvironmentService _environmentService;

    #endregion

    /// <summary>
    /// Appended to StorageLocation to form the data root, e.g. D:\Data becomes D:\Data\Daldavex.
    /// </summary>
    private const string RootDataFolder = "Daldavex";

    public FileStorageService(ISettingsProviderService settingsProviderService,
        ISettingsRepository settingsRepository,
        IEnvironmentService environmentService)
    {
        _settingsProviderService = settingsProviderService;
        _settingsRepository = settingsRepository;
        _environmentService = environmentService;
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // Null or empty counts as unset; a location that is already configured is kept.
        if (string.IsNullOrEmpty(_settingsProviderService.Settings.StorageLocation))
        {
            // The repository copy is changed and saved, not the provider's cached Settings, which
            // only sees the new location after the Refresh inside CreateFolderStructure.
            var settings = _settingsRepository.Load();
            settings.SetStorageLocation(GetDefaultStorageLocation());
            _settingsRepository.Update(settings);
            await _settingsRepository.SaveChangesAsync(cancellationToken);
        }

        CreateFolderStructure();
    }

    public void CreateFolderStructure()
    {
        // Refreshing first makes every path below use the latest saved location, including one
        // InitializeAsync has just stored.
        _settingsProviderService.Refresh();

        // The root goes first, so if an existing root is not writable the probe throws and no
        // subfolder is attempted.
        CreateRootFolderAndCheckPermissions(GetRootDirectory());
        CreateMediaFolder();
        CreateWebAppsFolder();
        CreateProofOfDisplayFolder();
        CreateLogFolder();
    }

    #region Storage

    /// <summary>
    /// Size in bytes of the whole drive holding the media folder; -1 when that folder does not
    /// exist or any step throws.
    /// </summary>
    public long TotalStorage
    {
        get
        {
            try
            {
                var mediaDirectory = new DirectoryInfo(GetMediaDirectory());
                if (!mediaDirectory.Exists)
                {
                    return -1;
                }

                var drive = new DriveInfo(mediaDirectory.Root.FullName);
                return drive.TotalSize;
            }
            catch
            {
                return -1;
            }
        }
    }

    public long AvailableStorage
    {
        get
        {
            try
            {
                var mediaDirectory = new DirectoryInfo(GetMediaDirectory());
                if (!mediaDirectory.Exists)
                {
                    return -1;
                }

                var drive = new DriveInfo(mediaDirectory.Root.FullName);
                return drive.TotalFreeSpace;
            }
            catch
            {
                return -1;
            }
        }
    }

    public bool MinimumAvailableStorageAlert
    {
        // Converting to double avoids integer division: 40 GB free of 1000 GB gives 4, so true; 60
        // of 1000 gives 6, so false. When the media folder is missing both values are -1, giving
        // 100 and so false.
        get { return (Convert.ToDouble(AvailableStorage) / TotalStorage * 100) <= 5; }
    }

    #endregion

    #region Folders

    public string GetCurrentExecutionDirectory()
    {
        // Location is the file path of the assembly holding this class; Uri.LocalPath turns it
        // into a local path, and DirectoryName gives the folder all install-relative paths start
        // from.
        return new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath).DirectoryName;
    }

    public string GetApplicationExecutionPath()
    {
        return Path.Combine(GetCurrentExecutionDirectory(), "Daldavex.Player.exe");
    }

    public string GetLauncherExecutionDirectory()
    {
        return Path.Combine(GetCurrentExecutionDirectory(), "Launcher");
    }

    public string GetLauncherExecutionPath()
    {
        return Path.Combine(GetLauncherExecutionDirectory(), "Daldavex.Player.Launcher.exe");
    }

    public string GetLogDirectory()
    {
        return Path.Combine(GetRootDirectory(), "Log");
    }

    public string GetMediaDirectory()
    {
        return Path.Combine(GetRootDirectory(), "MediaList");
    }

    #endregion

    #region File management

    /// <summary>
    /// File.Create truncates an existing file and returns an open stream that the caller must
    /// dispose.
    /// </summary>
    public FileStream CreateFile(string path)
    {
        return File.Create(path);
    }

    public bool DeleteFile(string path)
    {
        // False means nothing was there to delete; errors from File.Delete, such as a locked file,
        // propagate.
        if (!FileExist(path))
        {
            return false;
        }

        File.Delete(path);
        return true;
    }

    public bool FileExist(string path)
    {
        return File.Exists(path);
    }

    public long GetFileLength(string path)
    {
        if (!File.Exists(path))
        {
            return 0;
        }

        return new FileInfo(path).Length;
    }

    public string GetWebPlayerDirectory()
    {
        var releaseDirectory = Path.Combine(GetCurrentExecutionDirectory(), "webplayer");

        // Outside test mode the install folder is used without further checks.
        if (!_environmentService.TestModeEnabled)
        {
            return releaseDirectory;
        }

        var currentDirectory = GetCurrentExecutionDirectory();
        // In test mode the web player is looked for in a sibling source folder, cut from the
        // execution path at the first "Daldavex.Player". Ordinal search, so matching is
        // case-sensitive.
        var testModeIndex =
            currentDirectory.IndexOf("Daldavex.Player", StringComparison.Ordinal);
        if (testModeIndex < 0)
        {
            return releaseDirectory;
        }

        // The path is cut before the first match: with execution folder
        // D:\src\Daldavex.Player\bin\Debug the result is
        // D:\src\Daldavex.Player.WebPlayer\dist\debug\browser.
        var webPlayerDirectory = Path.Combine(currentDirectory.Substring(0, testModeIndex),
            "Daldavex.Player.WebPlayer", "dist", "debug", "browser");

        // Falls back to the install folder when the source-tree build is absent; Path.Exists
        // accepts files as well as folders.
        if (!Path.Exists(webPlayerDirectory))
        {
            return releaseDirectory;
        }

        return webPlayerDirectory;
    }

    public string GetScreenshotFilePath()
    {
        // A single fixed name in the media folder, so every caller gets the same path and
        // DeleteAllMedia removes it too.
        return Path.Combine(GetMediaDirectory(), "screenshot.jpg");
    }

    public string GetProofOfDisplayCaptureFilePath(Guid captureId)
    {
        // The Guid is formatted with hyphens and no braces; DeleteOrphanProofOfDisplayCaptures
        // parses that name back.
        return Path.Combine(GetProofOfDisplayDirectory(), $"{captureId}.jpg");
    }

    private string GetProofOfDisplayDirectory()
    {
        return Path.Combine(GetRootDirectory(), "ProofOfDisplay");
    }

    /// <summary>
    /// Deletes each GUID-named capture whose id is not in referencedCaptureIds. An empty set
    /// removes all of them, and a missing folder is a no-op.
    /// </summary>
    public void DeleteOrphanProofOfDisplayCaptures(IReadOnlySet<Guid> referencedCaptureIds)
    {
        var directory = GetProofOfDisplayDirectory();
        if (!Directory.Exists(directory))
        {
            return;
        }

        foreach (var filePath in Directory.EnumerateFiles(directory, "*.jpg"))
        {
            // Only touch files whose name is a GUID; ignore anything else a user may have
            // dropped into the folder to avoid deleting unrelated files.
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            if (!Guid.TryParse(fileName, out var captureId))
            {
                continue;
            }

            if (!referencedCaptureIds.Contains(captureId))
            {
                // An error from DeleteFile propagates and stops the loop, leaving later files
                // untouched.
                DeleteFile(filePath);
            }
        }
    }

    public string GetLogFilePath()
    {
        return Path.Combine(GetLogDirectory(), "Daldavex.Player.log");
    }

    /// <summary>
    /// Copies the live log into Log\Tmp, overwriting any previous copy, and returns the copy's
    /// path, a file separate from the one the logger writes. When no live log exists nothing is
    /// copied, and the path may point to an older copy or to no file.
    /// </summary>
    public string GetTemporalLogFilePath()
    {
        var directoryPath = Path.Combine(GetLogDirectory(), "Tmp");
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        var filePath = Path.Combine(directoryPath, "Daldavex.Player.log");
        if (File.Exists(GetLogFilePath()))
        {
            File.Copy(GetLogFilePath(), filePath, true);
        }

        return filePath;
    }

    public bool CopyFile(string sourcePath, string targetPath)
    {
        if (!File.Exists(sourcePath))
        {
            return false;
        }

        // Overwrites any existing target; the target folder must already exist.
        File.Copy(sourcePath, targetPath, true);
        return true;
    }

    public string GetWebCacheFolder()
    {
        return Path.Combine(GetRootDirectory(), "WebCache");
    }

    #endregion

    #region Updates

    public string GetUpdaterApplicationPath()
    {
        return Path.Combine(GetCurrentExecutionDirectory(), "UpdaterV3", "Daldavex.Player.Updater.exe");
    }

    public string GetUpdatePackageFileName(string code)
    {
        // E.g. code abc gives UpdatePackages\Daldavex.abc.zip under the install folder. The folder
        // is created as a side effect, which is a no-op when it already exists.
        var destFile = "Daldavex." + code + ".zip";
        Directory.CreateDirectory(Path.Combine(GetCurrentExecutionDirectory(), "UpdatePackages"));

        return Path.Combine(GetCurrentExecutionDirectory(), "UpdatePackages", destFile);
    }

    public string GetApplicationExecutableName()
    {
        return Path.Combine(GetCurrentExecutionDirectory(), "Daldavex.Player.exe");
    }

    #endregion

    #region Deletion

    public void DeleteAllMedia()
    {
        // Passing true keeps going past locked files, so some media may remain; the media folder
        // itself is kept. A missing folder still throws, since the listing happens outside the
        // error handling.
        DeleteFolderContent(GetMediaDirectory(), true);
    }

    public void DeleteLog()
    {
        DeleteFolderContent(GetLogDirectory(), true);
    }

    #endregion

    #region Default media

    public string GetDefaultLandscapeBackgroundFilePath()
    {
        var filePath = Path.Combine(GetMediaDirectory(), "default_landscape_background.png");

        // The embedded resource is written only when the file is missing, and an existing file
        // with that name is returned unchanged. The media folder must already exist.
        if (!File.Exists(filePath))
        {
            File.WriteAllBytes(filePath, MediaResources.default_landscape_background);
        }

        return filePath;
    }

    public string GetDefaultPortraitBackgroundFilePath()
    {
        var filePath = Path.Combine(GetMediaDirectory(), "default_portrait_background.png");

        if (!File.Exists(filePath))
        {
            File.WriteAllBytes(filePath, MediaResources.default_portrait_background);
        }

        return filePath;
    }

    #endregion

    public string GetBackgroundFilePath(string fileName)
    {
        // If fileName is an absolute path, Path.Combine returns it unchanged instead of a path in
        // the media folder.
        var filePath = Path.Combine(GetMediaDirectory(), fileName);
        return filePath;
    }

    public string GetBrowserExtensionDirectory()
    {
        return Path.Combine(GetCurrentExecutionDirectory(), "BrowserExtension");
    }

    /// <summary>
    ///     Returns the local entry point of a WebApp identified by its name.
    /// </summary>
    /// <param name="webAppName">Folder name of the WebApp as extracted in the 'webapps' directory.</param>
    /// <param name="defaultEntryFile">Name of the entry file. Defaults to 'index.html'.</param>
    /// <returns>Absolute path to the local entry point of the WebApp.</returns>
    public string GetWebAppEntryPoint(string webAppName, string defaultEntryFile = "index.html")
    {
        // Uses the install-relative lowercase webapps folder, unlike GetWebAppsRootFolder, which
        // lives under the storage root.
        return Path.Combine(GetCurrentExecutionDirectory(), "webapps", webAppName, defaultEntryFile);
    }

    public string GetWebAppsRootFolder()
    {
        return Path.Combine(GetRootDirectory(), "WebApps");
    }

    public string GetWebAppZipPath(Guid webAppId)
    {
        return Path.Combine(GetWebAppsRootFolder(), $"{webAppId}.zip");
    }

    public string GetWebAppExtractedFolderPath(Guid webAppId)
    {
        return Path.Combine(GetWebAppsRootFolder(), webAppId.ToString());
    }

    public void DeleteAllWebApps()
    {
        DeleteFolderContent(GetWebAppsRootFolder(), true);
    }

    /// <summary>
    ///     Return the app root folder inside the configured storage location.
    /// </summary>
    private string GetRootDirectory()
    {
        // Read on every call, so a changed location takes effect after Refresh; an empty location
        // yields a path relative to the process current directory.
        return Path.Combine(_settingsProviderService.Settings.StorageLocation, RootDataFolder);
    }

    /// <summary>
    ///     Creates the root folder and checks permissions on an existing one by trying to write a temp file.
    ///     Throws UnauthorizedAccessException (or IOException) when the folder is read-only.
    /// </summary>
    private static void CreateRootFolderAndCheckPermissions(string rootDirectory)
    {
        if (!Directory.Exists(rootDirectory))
        {
            Directory.CreateDirectory(rootDirectory);
        }
        else
        {
            // Only an existing root is probed; a temp.txt already there is truncated and then
            // removed.
            var tempFilePathToCheck = Path.Combine(rootDirectory, "temp.txt");
            File.Create(tempFilePathToCheck).Close();
            File.Delete(tempFilePathToCheck);
        }
    }

    private void CreateMediaFolder()
    {
        if (!Directory.Exists(GetMediaDirectory()))
        {
            Directory.CreateDirectory(GetMediaDirectory());
        }
    }

    private void CreateWebAppsFolder()
    {
        if (!Directory.Exists(GetWebAppsRootFolder()))
        {
            Directory.CreateDirectory(GetWebAppsRootFolder());
        }
    }

    private void CreateProofOfDisplayFolder()
    {
        if (!Directory.Exists(GetProofOfDisplayDirectory()))
        {
            Directory.CreateDirectory(GetProofOfDisplayDirectory());
        }
    }

    public void CreateLogFolder()
    {
        if (!Directory.Exists(GetLogDirectory()))
        {
            Directory.CreateDirectory(GetLogDirectory());
        }
    }

    public static string GetDefaultStorageLocation()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
    }

    /// <summary>
    /// Deletes the files, then each subfolder recursively, and leaves the folder itself. With
    /// ignoreErrors, each failure is skipped and the rest continue; without it, the first failure
    /// propagates. Every caller in this class passes true.
    /// </summary>
    private static void DeleteFolderContent(string path, bool ignoreErrors = false)
    {
        var directoryInfo = new DirectoryInfo(path);

        foreach (var file in directoryInfo.GetFiles())
        {
            try
            {
                file.Delete();
            }
            catch (Exception)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }
        }

        foreach (var subDirectory in directoryInfo.GetDirectories())
        {
            try
            {
                subDirectory.Delete(true);
            }
            catch (Exception)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }
        }
    }
}
