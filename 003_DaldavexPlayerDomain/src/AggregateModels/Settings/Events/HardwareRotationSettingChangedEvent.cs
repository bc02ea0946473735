/*
 * Notification carrying the hardware rotation flag together with the rotation angle to use.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class HardwareRotationSettingChangedEvent (bool hardwareRotation, int hardwareRotationAngle) : INotification
{
    public bool HardwareRotation { get; } = hardwareRotation;
    public int HardwareRotationAngle { get; } = hardwareRotationAngle;
}
