/*
 * Starts the control service on the event's port when the event's ControlService flag is true, and
 * stops it otherwise; both calls are synchronous, so the handler returns an already completed
 * task.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings;

internal class StartOrStopControlServiceEventHandler(IControlService controlService) : INotificationHandler<ControlServiceChangedEvent>
{
    private readonly IControlService _controlService = controlService;

    public ValueTask Handle(ControlServiceChangedEvent notification, CancellationToken cancellationToken)
    {
        if (notification.ControlService)
        {
            _controlService.Start(notification.ControlServicePort);
        }
        else
        {
            _controlService.Stop();
        }

        return ValueTask.CompletedTask;
    }
}
