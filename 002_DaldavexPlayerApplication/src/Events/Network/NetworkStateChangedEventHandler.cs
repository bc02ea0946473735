/*
 * Forwards each network state change to the notifications service.
 */
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Events.Network;

public class NetworkStateChangedEventHandler : INotificationHandler<NetworkStateChangedEvent>
{
    private readonly INotificationsService notificationsService;

    public NetworkStateChangedEventHandler(INotificationsService notificationsService)
    {
        this.notificationsService = notificationsService;
    }

    public ValueTask Handle(NetworkStateChangedEvent request, CancellationToken cancellationToken)
    {
        // Wraps the service's task in a ValueTask; the cancellation token is not passed on to the
        // service.
        return new ValueTask(this.notificationsService.NotifyNetworkStateChangedEventAsync(request.IsConnected));
    }
}
