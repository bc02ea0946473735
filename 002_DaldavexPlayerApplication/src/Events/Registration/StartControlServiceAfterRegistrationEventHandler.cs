/*
 * When registration completes, starts the control service on the configured port, but only if the
 * ControlService setting is on.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class StartControlServiceAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IControlService controlService;
    private readonly ISettingsProviderService settingsProviderService;

    public StartControlServiceAfterRegistrationEventHandler(
        IControlService controlService,
        ISettingsProviderService settingsProviderService)
    {
        this.controlService = controlService;
        this.settingsProviderService = settingsProviderService;
    }

    public ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        // If the setting is off nothing runs; the port is only read when the service is enabled.
        if (this.settingsProviderService.Settings.ControlService)
        {
            this.controlService.Start(this.settingsProviderService.Settings.ControlServicePort);
        }

        // Start is called synchronously here, so the handler reports completion straight away.
        return ValueTask.CompletedTask;
    }
}
