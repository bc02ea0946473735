namespace Daldavex.Player.Application.DTOs.Logging;

/// <summary>
/// Which menu command a logged user action invoked.
/// </summary>
public enum UserActionCommand
{
    Fullscreen,
    Settings,
    About,
    Exit,
}

public enum UserActionMenu
{
    WebView,
    Player,
    Taskbar,
}

/// <summary>
/// The input path that triggered a logged user action.
/// </summary>
public enum UserActionSource
{
    Mouse,
    Keyboard,
    Taskbar,
}

public enum UserActionWindow
{
    PlayerWindow,
    RegistrationWindow,
    NativeWebViewWindow,
}
