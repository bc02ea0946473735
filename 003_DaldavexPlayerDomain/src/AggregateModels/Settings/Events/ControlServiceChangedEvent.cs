/*
 * Notification carrying the control service flag together with its port number.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class ControlServiceChangedEvent (bool controlService, int controlServicePort) : INotification
{
    public bool ControlService { get; } = controlService;
    public int ControlServicePort { get; } = controlServicePort;
}
