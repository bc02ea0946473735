/*
 * Handles a visibility change in two steps. It first tells playback the new visibility, then
 * starts the navigation change and returns that task as the handler's result.
 */
using Mediator;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Application.Events.System;

internal class AppVisibilityChangedEventHandler(INavigationService navigationService,IPlaybackService playbackService) : INotificationHandler<AppVisibilityChangedEvent>
{
    public ValueTask Handle(AppVisibilityChangedEvent notification, CancellationToken cancellationToken)
    {
        playbackService.RaisePlaybackStateChangedEvent(this, notification.IsAppVisible);
        return new ValueTask(navigationService.ChangeAppVisibility(notification.IsAppVisible));
    }
}
