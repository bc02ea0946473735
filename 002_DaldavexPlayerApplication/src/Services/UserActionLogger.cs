/*
 * Writes user actions as single Info log lines that start with "UserAction > " and carry " |
 * key=value" fields. Log accepts only action names listed in UserActions.All. LogCommand maps a
 * command to a keyboard-shortcut or context-menu action, based on the origin's source, and then
 * calls Log. LogWebViewMenuItem writes its own line with a sanitized menu label.
 */
using System.Text;
using System.Linq;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Services;

internal class UserActionLogger(ILoggerService loggerService) : IUserActionLogger
{
    internal const string Prefix = "UserAction > ";
    internal const int MaxLabelLength = 64;

    public void Log(string action, UserActionSource? source = null, UserActionWindow? window = null, UserActionMenu? menu = null, string? result = null)
    {
        // Unknown action names are dropped silently, so nothing is logged for them.
        if (!UserActions.All.Contains(action))
        {
            return;
        }

        var message = new StringBuilder(Prefix)
            .Append(action);

        // Fields follow a fixed order of menu, source, window and result, e.g. "UserAction > X |
        // menu=A | source=B".
        if (menu is not null)
        {
            message.Append(" | menu=").Append(menu.Value);
        }

        if (source is not null)
        {
            message.Append(" | source=").Append(source.Value);
        }

        if (window is not null)
        {
            message.Append(" | window=").Append(window.Value);
        }

        // A result outside UserActionResults.All is left out, but the line is still logged.
        if (result is not null && UserActionResults.All.Contains(result))
        {
            message.Append(" | result=").Append(result);
        }

        loggerService.Info(message.ToString());
    }

    public void LogCommand(UserActionCommand command, UserActionOrigin origin)
    {
        if (origin is null)
        {
            return;
        }

        // Any source other than Keyboard uses the context-menu mapping. Exit has no shortcut
        // mapping, so a keyboard Exit yields null and no log line.
        var action = origin.Source == UserActionSource.Keyboard
            ? GetShortcutAction(command)
            : GetContextMenuAction(command);

        if (action is not null)
        {
            Log(action, origin.Source, origin.Window);
        }
    }

    public void LogWebViewMenuItem(UserActionWindow window, int commandId, string label)
    {
        // This line is not checked against UserActions.All and always reports Mouse as the source.
        loggerService.Info($"{Prefix}{UserActions.ContextMenuItemSelectedWebView} | menu={UserActionMenu.WebView} | " +
                           $"source={UserActionSource.Mouse} | window={window} | commandId={commandId} | label={SanitizeLabel(label)}");
    }

    private static string? GetShortcutAction(UserActionCommand command)
    {
        return command switch
        {
            UserActionCommand.Settings => UserActions.ShortcutCtrlS,
            UserActionCommand.Fullscreen => UserActions.ShortcutCtrlF,
            UserActionCommand.About => UserActions.ShortcutCtrlI,
            _ => null
        };
    }

    private static string? GetContextMenuAction(UserActionCommand command)
    {
        return command switch
        {
            UserActionCommand.Fullscreen => UserActions.ContextMenuItemSelectedFullscreen,
            UserActionCommand.Settings => UserActions.ContextMenuItemSelectedSettings,
            UserActionCommand.About => UserActions.ContextMenuItemSelectedAbout,
            UserActionCommand.Exit => UserActions.ContextMenuItemSelectedExit,
            _ => null
        };
    }

    private static string SanitizeLabel(string? label)
    {
        if (string.IsNullOrWhiteSpace(label))
        {
            return string.Empty;
        }

        // Removes '&' and turns control characters and '|' into spaces, so a label cannot add a
        // field separator or a line break: "Sa&ve|\tAll" becomes "Save  All". The trim happens
        // before the 64-character cut.
        var sanitized = new string(label
            .Where(character => character != '&')
            .Select(character => char.IsControl(character) || character == '|' ? ' ' : character)
            .ToArray())
            .Trim();
        return sanitized.Length <= MaxLabelLength ? sanitized : sanitized[..MaxLabelLength];
    }
}
