/*
 * Notification carrying the new flag for avoiding special keys.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class AvoidSpecialKeysSettingChangedEvent(bool avoidSpecialKeys) : INotification
{
    public bool AvoidSpecialKeys { get; } = avoidSpecialKeys;
}
