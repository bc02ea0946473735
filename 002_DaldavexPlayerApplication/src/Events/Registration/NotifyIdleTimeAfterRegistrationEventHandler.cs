/*
 * Publishes the configured idle time to the playback service after registration, and completes
 * synchronously.
 */
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class NotifyIdleTimeAfterRegistrationEventHandler(
    IPlaybackService playbackService,
    ISettingsProviderService settingsProviderService) : INotificationHandler<RegistrationCompletedEvent>
{
    public ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        playbackService.RaiseIdleTimeChangedEvent(this, settingsProviderService.Settings.IdleTime);

        return ValueTask.CompletedTask;
    }
}
