/*
 * Accepts AvoidSpecialKeysSettingChangedEvent notifications and completes at once, taking no
 * action on the setting.
 */
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class AvoidSpecialKeysSettingChangedEventHandler : INotificationHandler<AvoidSpecialKeysSettingChangedEvent>
    {
        public ValueTask Handle(AvoidSpecialKeysSettingChangedEvent notification, CancellationToken cancellationToken)
        {
            return ValueTask.CompletedTask;
        }
    }
}
