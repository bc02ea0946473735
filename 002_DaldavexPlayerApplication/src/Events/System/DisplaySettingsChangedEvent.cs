/*
 * Notification carrying whether a display settings change has settled.
 */
using Mediator;

namespace Daldavex.Player.Application.Events.System;

public class DisplaySettingsChangedEvent(bool settled) : INotification
{
    public bool Settled { get; } = settled;
}
