using System.Runtime.InteropServices;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// Watches keyboard and mouse input of the whole session through low-level hooks, so input that
/// goes to the web view or to other programs while the player is hidden counts too, and reports it
/// to the display service when the hide-on-interaction settings ask for it.
/// </summary>
public class UserActivityService : IUserActivityService
{
    private const int WhKeyboardLl = 13;
    private const int WhMouseLl = 14;
    private const int WmKeyDown = 0x0100;
    private const int WmSysKeyDown = 0x0104;

    private readonly IDisplayService _displayService;
    private readonly ILoggerService _loggerService;
    private readonly ISettingsProviderService _settingsProviderService;

    // The delegates are kept in fields so the garbage collector does not free them while Windows
    // still calls them.
    private readonly HookProc _keyboardProc;
    private readonly HookProc _mouseProc;
    private IntPtr _keyboardHook;
    private IntPtr _mouseHook;

    public UserActivityService(IDisplayService displayService, ILoggerService loggerService,
        ISettingsProviderService settingsProviderService)
    {
        _displayService = displayService;
        _loggerService = loggerService;
        _settingsProviderService = settingsProviderService;
        _keyboardProc = OnKeyboardInput;
        _mouseProc = OnMouseInput;
    }

    public void Initialize()
    {
        // Low-level hooks are called through the message loop of the thread that installs them,
        // so they go on the UI thread.
        System.Windows.Application.Current.Dispatcher.Invoke(InstallHooks);
    }

    private void InstallHooks()
    {
        // Repeated calls keep the hooks already installed.
        if (_keyboardHook != IntPtr.Zero || _mouseHook != IntPtr.Zero)
        {
            return;
        }

        var module = GetModuleHandle(null);
        _keyboardHook = SetWindowsHookEx(WhKeyboardLl, _keyboardProc, module, 0);
        _mouseHook = SetWindowsHookEx(WhMouseLl, _mouseProc, module, 0);

        if (_keyboardHook == IntPtr.Zero || _mouseHook == IntPtr.Zero)
        {
            _loggerService.Error($"Installing user activity hooks failed. Win32 error {Marshal.GetLastWin32Error()}");
        }
    }

    private IntPtr OnKeyboardInput(int nCode, IntPtr wParam, IntPtr lParam)
    {
        // Key presses only; the matching key release is the same interaction.
        var message = wParam.ToInt32();
        if (nCode >= 0 && (message == WmKeyDown || message == WmSysKeyDown))
        {
            ReportInteraction(keyboard: true);
        }

        return CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
    }

    private IntPtr OnMouseInput(int nCode, IntPtr wParam, IntPtr lParam)
    {
        if (nCode >= 0)
        {
            ReportInteraction(keyboard: false);
        }

        return CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
    }

    private void ReportInteraction(bool keyboard)
    {
        // A fault here must not break the input chain of the whole session.
        try
        {
            var settings = _settingsProviderService.Settings;
            if (keyboard ? settings.HideOnKeyboardInteraction : settings.HideOnMouseInteraction)
            {
                _displayService.InteractionOccurred();
            }
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing user interaction", ex);
        }
    }

    private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

    [DllImport("user32.dll")]
    private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr GetModuleHandle(string? lpModuleName);
}
