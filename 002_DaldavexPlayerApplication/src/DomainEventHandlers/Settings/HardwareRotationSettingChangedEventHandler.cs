/*
 * Applies the hardware rotation setting to the display through the display service.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class HardwareRotationSettingChangedEventHandler : INotificationHandler<HardwareRotationSettingChangedEvent>
    {
        private readonly IDisplayService _displayService;

        public HardwareRotationSettingChangedEventHandler(IDisplayService displayService)
        {
            _displayService = displayService;
        }

        public ValueTask Handle(HardwareRotationSettingChangedEvent notification, CancellationToken cancellationToken)
        {
            // When HardwareRotation is off, the angle is ignored and 0 is passed. When it is on,
            // HardwareRotationAngle is passed as it stands.
            _displayService.Rotate(notification.HardwareRotation ? notification.HardwareRotationAngle : 0);
            return ValueTask.CompletedTask;
        }
    }
}
