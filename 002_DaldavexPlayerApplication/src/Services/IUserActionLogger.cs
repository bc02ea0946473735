/*
 * Records user actions in three forms: free text with optional context, a menu command with its
 * origin, or a web view menu item given by id and label.
 */
using Daldavex.Player.Application.DTOs.Logging;

namespace Daldavex.Player.Application.Services;

public interface IUserActionLogger
{
    void Log(string action, UserActionSource? source = null, UserActionWindow? window = null, UserActionMenu? menu = null, string? result = null);

    void LogCommand(UserActionCommand command, UserActionOrigin origin);

    void LogWebViewMenuItem(UserActionWindow window, int commandId, string label);
}
