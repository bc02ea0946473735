/*
 * Resets the auto-launch setting after registration when it is enabled.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class RefreshAutoLaunchTasksAfterRegistrationEventHandler(ISettingsRepository settingsRepository) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        var settings = settingsRepository.Load();
        // When auto-launch is off, nothing is changed or saved.
        if (!settings.AutoLaunch)
        {
            return;
        }

        settings.ResetAutoLaunch();
        settingsRepository.Update(settings);
        await settingsRepository.SaveChangesAsync(cancellationToken);
    }
}
