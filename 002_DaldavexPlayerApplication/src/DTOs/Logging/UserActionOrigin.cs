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

/// <summary>
/// Where a user command came from; settable so XAML can pass one as a command parameter.
/// </summary>
public class UserActionOrigin
{
    public UserActionSource? Source { get; set; }
    public UserActionWindow? Window { get; set; }
}
