/*
 * Mediator notification published with the new network connection state, true when connected.
 */
using Mediator;

namespace Daldavex.Player.Application.Events.Network;

public class NetworkStateChangedEvent : INotification
{
    public NetworkStateChangedEvent(bool isConnected)
    {
        this.IsConnected = isConnected;
    }

    public bool IsConnected { get; set; }
}
