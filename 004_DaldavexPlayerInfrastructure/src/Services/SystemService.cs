using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Daldavex.Player.Application.DTOs.Api.Fonts;
using Daldavex.Player.Application.Services.Infrastructure;
using Microsoft.Win32;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// Windows facts and operations: WMI for the hardware, the entry assembly for the version, user32
/// and gdi32 for wallpaper and fonts, and external processes for restarts, updates and launching.
/// </summary>
public class SystemService : ISystemService
{
    private const string Unknown = "unknown";
    private const int SpiSetDeskWallpaper = 0x0014;
    private const int SpifUpdateIniFile = 0x01;
    private const int SpifSendWinIniChange = 0x02;
    private const int WmFontChange = 0x001D;
    private static readonly IntPtr HwndBroadcast = new(0xffff);

    private readonly ILoggerService _loggerService;

    // Takes no settings or file storage service: the registry repositories ask this class whether
    // the process is elevated, so depending on them would be circular.
    public SystemService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    #region Device

    public bool HasElevatedPrivileges
    {
        get
        {
            using var identity = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    public string OsVersion => Environment.OSVersion.VersionString;

    public string Platform => "Windows";

    public string TargetPlatform => RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();

    public string MachineName => Environment.MachineName;

    public string Manufacturer => GetWmiValue("Win32_ComputerSystem", "Manufacturer");

    public string Model => GetWmiValue("Win32_ComputerSystem", "Model");

    public string Serial => GetWmiValue("Win32_BIOS", "SerialNumber");

    /// <summary>
    /// Bytes as a plain integer string, like the storage figures.
    /// </summary>
    public string TotalRamMemory => GetWmiValue("Win32_ComputerSystem", "TotalPhysicalMemory");

    /// <summary>
    /// WMI reports free memory in kilobytes; it is turned into bytes to match TotalRamMemory.
    /// </summary>
    public string AvailableRamMemory
    {
        get
        {
            var freeKilobytes = GetWmiValue("Win32_OperatingSystem", "FreePhysicalMemory");
            return ulong.TryParse(freeKilobytes, out var value) ? (value * 1024).ToString("D") : freeKilobytes;
        }
    }

    public int DisplayWidth => System.Windows.Forms.Screen.PrimaryScreen?.Bounds.Width ?? 0;

    public int DisplayHeight => System.Windows.Forms.Screen.PrimaryScreen?.Bounds.Height ?? 0;

    public bool IsPortrait => DisplayHeight > DisplayWidth;

    // A square display counts as landscape, so exactly one of the two is true.
    public bool IsLandscape => !IsPortrait;

    #endregion

    #region Version

    private static Version ApplicationVersion =>
        (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version ?? new Version(0, 0, 0, 0);

    /// <summary>
    /// Major.Minor.Build, e.g. "2.0.1": the form the version migration steps compare against.
    /// </summary>
    public string VersionName => ApplicationVersion.ToString(3);

    /// <summary>
    /// A number that grows with every release: 2.0.1 gives 20001.
    /// </summary>
    public int VersionCode => ApplicationVersion.Major * 10000 + ApplicationVersion.Minor * 100 + ApplicationVersion.Build;

    public string Version => ApplicationVersion.ToString();

    public string ApplicationInformation => $"v{Version}";

    #endregion

    public void InstallFont(FontResource fontResource)
    {
        try
        {
            // Per-user install: the file goes to the user's font folder and is listed under the
            // user's Fonts key, which needs no elevation and survives a media cleanup.
            var fontsDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Microsoft", "Windows", "Fonts");
            Directory.CreateDirectory(fontsDirectory);

            var installedPath = Path.Combine(fontsDirectory, Path.GetFileName(fontResource.Filepath));
            File.Copy(fontResource.Filepath, installedPath, true);

            var fontType = Path.GetExtension(installedPath).Equals(".otf", StringComparison.OrdinalIgnoreCase)
                ? "OpenType"
                : "TrueType";
            using (var fontsKey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts"))
            {
                fontsKey.SetValue($"{fontResource.FontName} ({fontType})", installedPath);
            }

            // Makes the font usable at once in this session and tells running programs about it.
            if (AddFontResource(installedPath) == 0)
            {
                _loggerService.Warn($"Font '{fontResource.FontName}' registered but not loaded in this session.");
            }

            PostMessage(HwndBroadcast, WmFontChange, IntPtr.Zero, IntPtr.Zero);
            _loggerService.Info($"Font installed: {fontResource.FontName} ({installedPath})");
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Installing font {fontResource.FontName} from {fontResource.Filepath}", ex);
        }
    }

    public void RestartDevice()
    {
        _loggerService.Info("---- Restarting device ----");
        // Same forced, immediate, planned restart as the daily restart task.
        StartHidden(Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\shutdown.exe"), "-f -r -t 0 -d p:2:4");
    }

    /// <summary>
    /// The launcher exits when it finds the player running, so it is started once this process
    /// has ended. Without a launcher the player itself is started.
    /// </summary>
    public void RestartApplication()
    {
        var executionDirectory = GetCurrentExecutionDirectory();
        var launcherDirectory = Path.Combine(executionDirectory, "Launcher");
        var launcherPath = Path.Combine(launcherDirectory, "Daldavex.Player.Launcher.exe");
        var (startPath, startDirectory) = File.Exists(launcherPath)
            ? (launcherPath, launcherDirectory)
            : (Path.Combine(executionDirectory, "Daldavex.Player.exe"), executionDirectory);

        _loggerService.Info($"---- Restarting application through {startPath} ----");
        StartHidden(Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\WindowsPowerShell\v1.0\powershell.exe"),
            $"-NoProfile -WindowStyle Hidden -Command \"Wait-Process -Id {Environment.ProcessId} -ErrorAction SilentlyContinue; " +
            $"Start-Process -FilePath '{startPath.Replace("'", "''")}' -WorkingDirectory '{startDirectory.Replace("'", "''")}'\"",
            startDirectory);

        ShutdownApplication();
    }

    public void ShutdownApplication()
    {
        // Callers run on background threads too; shutdown must happen on the UI thread.
        System.Windows.Application.Current.Dispatcher.BeginInvoke(() => System.Windows.Application.Current.Shutdown());
    }

    public void OpenFolder(string path)
    {
        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\explorer.exe"),
                Arguments = $"\"{path}\"",
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Opening folder {path}", ex);
        }
    }

    /// <summary>
    /// Captures every monitor (the virtual screen) and writes it as a JPEG. Scale is a percentage
    /// of the screen size, e.g. 50 halves both sides; quality is the JPEG quality from 0 to 100.
    /// </summary>
    public bool SystemCapture(string screenshotFilePath, int scale, long quality)
    {
        try
        {
            var bounds = System.Windows.Forms.SystemInformation.VirtualScreen;
            var width = Math.Max(1, bounds.Width * scale / 100);
            var height = Math.Max(1, bounds.Height * scale / 100);

            using var screen = new Bitmap(bounds.Width, bounds.Height);
            using (var graphics = Graphics.FromImage(screen))
            {
                graphics.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, bounds.Size);
            }

            using var scaled = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(scaled))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(screen, 0, 0, width, height);
            }

            var jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
            using var encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, Math.Clamp(quality, 0, 100));
            scaled.Save(screenshotFilePath, jpegCodec, encoderParameters);

            return true;
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Capturing screen to {screenshotFilePath}", ex);
            return false;
        }
    }

    /// <summary>
    /// Starts the updater and leaves: the updater stops the player and the launcher, replaces the
    /// installation and starts the apps again. Exceptions are names, not paths, so the package,
    /// the updater and the database beside the program survive the update.
    /// </summary>
    public void UpdateSoftware(string package, string target, string updaterApplicationPath, string apps)
    {
        var arguments = $"update --package \"{package}\" --target \"{target}\" --apps \"{apps}\" " +
                        "--processes \"Daldavex.Player;Daldavex.Player.Launcher\" " +
                        "--fileExceptions \"prinovio.db\" " +
                        "--directoryExceptions \"UpdatePackages;UpdaterV3\"";

        _loggerService.Info($"---- Updating software: {updaterApplicationPath} {arguments} ----");
        // The updater's own folder is the working directory, where it finds its log configuration.
        StartHidden(updaterApplicationPath, arguments, Path.GetDirectoryName(updaterApplicationPath));
    }

    public void SetBackground(string path)
    {
        if (SystemParametersInfo(SpiSetDeskWallpaper, 0, path, SpifUpdateIniFile | SpifSendWinIniChange) == 0)
        {
            _loggerService.Warn($"Setting background {path} failed. Win32 error {Marshal.GetLastWin32Error()}");
        }
    }

    public void OpenUrl(string url)
    {
        try
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Opening url {url}", ex);
        }
    }

    public void LaunchApp(string applicationPath)
    {
        try
        {
            var startInfo = new ProcessStartInfo(applicationPath) { UseShellExecute = true };
            if (File.Exists(applicationPath))
            {
                startInfo.WorkingDirectory = Path.GetDirectoryName(applicationPath);
            }

            Process.Start(startInfo);
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Launching app {applicationPath}", ex);
        }
    }

    /// <summary>
    /// Opens the on-screen keyboard. Shell execute is needed: osk is a UI-access program that a
    /// plain process start refuses.
    /// </summary>
    public void ShowKeyboard()
    {
        try
        {
            Process.Start(new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "osk.exe"))
            {
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            _loggerService.Error("Showing keyboard", ex);
        }
    }

    private void StartHidden(string fileName, string arguments, string? workingDirectory = null)
    {
        try
        {
            using var process = Process.Start(new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                WorkingDirectory = workingDirectory ?? string.Empty,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Starting {fileName} {arguments}", ex);
        }
    }

    /// <summary>
    /// The first instance's value as text, or "unknown" when WMI has none or fails.
    /// </summary>
    private string GetWmiValue(string wmiClass, string property)
    {
        try
        {
            using var searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}");
            using var results = searcher.Get();
            foreach (var result in results)
            {
                using (result)
                {
                    var value = result[property]?.ToString()?.Trim();
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _loggerService.Warn($"Reading {wmiClass}.{property} from WMI", ex);
        }

        return Unknown;
    }

    private static string GetCurrentExecutionDirectory()
    {
        // Same folder FileStorageService resolves: the one holding the player's assemblies.
        return new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath).DirectoryName!;
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
    private static extern int AddFontResource(string lpFileName);

    [DllImport("user32.dll")]
    private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
}
