/*
 * Starts the player's periodic timer tasks after registration, one at a time in a fixed order. The
 * stats task starts only when content or user event logging is enabled.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class InitializeTimerTasksAfterRegistrationEventHandler(
    IBeatTimerTask beatTimerTask,
    INotificationsTimerTask notificationsTimerTask,
    IPushNotificationsServiceTimerTask pushNotificationsServiceTimerTask,
    IQueueCheckerTimerTask queueTimerTask,
    IStatsTimerTask statsTimerTask,
    IProofOfDisplayEvidencesTimerTask proofOfDisplayEvidencesTimerTask,
    ISettingsProviderService settingsProviderService) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        await notificationsTimerTask.InitializeAsync(cancellationToken);
        await beatTimerTask.InitializeAsync(cancellationToken);
        await queueTimerTask.InitializeAsync(cancellationToken);
        await pushNotificationsServiceTimerTask.InitializeAsync(cancellationToken);

        // With both logging settings off, the stats task is never initialized.
        if (settingsProviderService.Settings.ContentEventsLogging || settingsProviderService.Settings.UserEventsLogging)
        {
            await statsTimerTask.InitializeAsync(cancellationToken);
        }

        await proofOfDisplayEvidencesTimerTask.InitializeAsync(cancellationToken);
    }
}
