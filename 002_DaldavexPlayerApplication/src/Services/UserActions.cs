namespace Daldavex.Player.Application.Services;

/// <summary>
/// The user actions that may be logged; UserActionLogger drops any other name.
/// </summary>
internal static class UserActions
{
    public const string ShortcutCtrlS = "Shortcut.CtrlS";
    public const string ShortcutCtrlF = "Shortcut.CtrlF";
    public const string ShortcutCtrlI = "Shortcut.CtrlI";
    public const string ContextMenuItemSelectedFullscreen = "ContextMenu.ItemSelected.Fullscreen";
    public const string ContextMenuItemSelectedSettings = "ContextMenu.ItemSelected.Settings";
    public const string ContextMenuItemSelectedAbout = "ContextMenu.ItemSelected.About";
    public const string ContextMenuItemSelectedExit = "ContextMenu.ItemSelected.Exit";
    public const string ContextMenuItemSelectedWebView = "ContextMenu.ItemSelected.WebView";

    /// <summary>
    /// The plain strings have no constant but count the same as the named ones. The set uses the
    /// default ordinal comparer, so "app.exit" is not a match for "App.Exit".
    /// </summary>
    public static readonly HashSet<string> All =
    [
        ShortcutCtrlS, ShortcutCtrlF, ShortcutCtrlI,
        ContextMenuItemSelectedFullscreen, ContextMenuItemSelectedSettings, ContextMenuItemSelectedAbout,
        ContextMenuItemSelectedExit, ContextMenuItemSelectedWebView,
        "App.Exit", "ContextMenu.Opened", "Fullscreen.Changed",
        "Settings.PasswordPrompt.Shown", "Settings.PasswordPrompt.Accepted", "Settings.PasswordPrompt.Rejected",
        "Settings.PasswordPrompt.Cancelled", "Settings.PasswordPrompt.TimedOut"
    ];
}

/// <summary>
/// The results a logged user action may carry.
/// </summary>
internal static class UserActionResults
{
    /// <summary>
    /// Matching is case-sensitive: "on" is outside the set.
    /// </summary>
    public static readonly HashSet<string> All = ["On", "Off"];
}
