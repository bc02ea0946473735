/*
 * Carries whether the app has just become visible, as a Mediator notification.
 */
using Mediator;

namespace Daldavex.Player.Application.Events.System;

public class AppVisibilityChangedEvent: INotification
{
    public AppVisibilityChangedEvent(bool isAppVisible)
    {
        IsAppVisible = isAppVisible;
    }

    public bool IsAppVisible { get; }
}
