/*
 * Keeps the last reported connection state and network details. UpdateConnectionStateAsync
 * publishes a NetworkStateChangedEvent through the mediator only when the state changes. Each
 * disconnected report clears the details.
 */
using System.Threading.Tasks;
using Daldavex.Player.Application.Events.Network;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services;

public class NetworkService : INetworkService
{
    private readonly IMediator _mediator;
    
    public NetworkService(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    /// Starts as null, so the first report always publishes, since null equals neither true nor
    /// false; IsConnected reads false until then.
    /// </summary>
    private bool? _isConnected;

    public bool IsConnected => _isConnected ?? false;

    public async Task UpdateConnectionStateAsync(bool isConnected)
    {
        if (!isConnected)
        {
            // Runs before the change check, so repeated disconnected reports clear the details
            // each time.
            UpdateNetworkInformation();
        }

        if (_isConnected == isConnected)
        {
            return;
        }

        // Stored before publishing, so handlers that read IsConnected see the new value.
        _isConnected = isConnected;
        await _mediator.Publish(new NetworkStateChangedEvent(isConnected));
    }

    /// <summary>
    /// Every parameter defaults to empty, so a call without arguments clears all details, and
    /// omitted ones are reset rather than kept.
    /// </summary>
    public void UpdateNetworkInformation(string  networkInterface = "",
                                                              string networkMac = "",
                                                              string networkIp = "", string   networkMask = "",
                                                              string networkDns1 = "", string networkDns2 = "",
                                                              string networkDefaultGateway = "",
                                                              string networkSignalStrength = "",
                                                              string networkSsid = "")
    {
        NetworkInterface                    = networkInterface;
        NetworkMac                          = networkMac;
        NetworkIp                           = networkIp;
        NetworkMask                         = networkMask;
        NetworkDns1                         = networkDns1;
        NetworkDns2                         = networkDns2;
        NetworkDefaultGateway               = networkDefaultGateway;
        NetworkSignalStrength               = networkSignalStrength;
        NetworkSsid                         = networkSsid;
    }

    /// <summary>
    /// All null until the first UpdateNetworkInformation call.
    /// </summary>
    public string NetworkInterface                    { get; private set; }
    public string NetworkMac                          { get; private set; }
    public string NetworkIp                           { get; private set; }
    public string NetworkMask                         { get; private set; }
    public string NetworkDns1                         { get; private set; }
    public string NetworkDns2                         { get; private set; }
    public string NetworkDefaultGateway               { get; private set; }
    public string NetworkSignalStrength               { get; private set; }
    public string NetworkSsid                         { get; private set; }
}
