/*
 * Hands registration completion to the web apps service's start-from-custom-settings call and
 * returns a completed task, so that call runs synchronously inside the handler.
 */
using Mediator;
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Application.Events.Registration;

internal class StartWebAppAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IWebAppsService webAppsService;

    public StartWebAppAfterRegistrationEventHandler(IWebAppsService webAppsService)
    {
        this.webAppsService = webAppsService;
    }

    public ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        this.webAppsService.StartWebAppFromCustomSettings();

        return ValueTask.CompletedTask;
    }
}
