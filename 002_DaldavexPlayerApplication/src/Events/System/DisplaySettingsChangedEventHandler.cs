/*
 * Maps a display settings notification to a full-screen action. A settled change restores full
 * screen and an unsettled one suspends it. The returned task becomes the handler's result.
 */
using Mediator;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Application.Events.System;

internal class DisplaySettingsChangedEventHandler(INavigationService navigationService) : INotificationHandler<DisplaySettingsChangedEvent>
{
    public ValueTask Handle(DisplaySettingsChangedEvent notification, CancellationToken cancellationToken)
    {
        return new ValueTask(notification.Settled ? navigationService.RestoreFullScreenAsync() : navigationService.SuspendFullScreenAsync());
    }
}
