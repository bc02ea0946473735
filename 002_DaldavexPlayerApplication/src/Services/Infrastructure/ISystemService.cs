/*
 * Declares the host system surface. Read-only properties give device and display facts such as OS,
 * version, machine name, RAM, resolution, orientation and serial. Actions install a font, restart
 * the device or the application, shut the application down, capture the screen and start a
 * software update. Others set the background, open a folder, URL or app, and show the keyboard.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ISystemService
{
    bool HasElevatedPrivileges { get; }
    string OsVersion { get; }
    string Platform { get; }
    string TargetPlatform { get; }
    string VersionName { get; }
    string MachineName { get; }
    int VersionCode { get; }
    string Version { get; }
    string Manufacturer { get; }
    string Model { get; }
    /// <summary>
    /// Both memory amounts are exposed as strings rather than numbers, so any arithmetic on them
    /// needs parsing first.
    /// </summary>
    string TotalRamMemory { get; }
    string AvailableRamMemory { get; }
    int DisplayWidth { get; }
    int DisplayHeight { get; }
    bool IsPortrait { get; }
    bool IsLandscape { get; }
    string ApplicationInformation { get; }
    string Serial { get; }
    void InstallFont(
        DTOs.Api.Fonts.FontResource fontResource);
    void RestartDevice();
    void RestartApplication();
    void ShutdownApplication();
    void OpenFolder(string path);
    bool SystemCapture(
        string screenshotFilePath,
        int scale,
        long quality);
    void UpdateSoftware(
        string package,
        string target,
        string updaterApplicationPath,
        string apps);
    void SetBackground(string path);
    void OpenUrl(string url);
    void LaunchApp(string applicationPath);
    void ShowKeyboard();
}
