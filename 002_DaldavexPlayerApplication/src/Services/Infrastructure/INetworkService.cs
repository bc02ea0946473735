/*
 * Holds the latest network details as strings alongside a connection flag.
 * UpdateNetworkInformation replaces those details, and UpdateConnectionStateAsync changes the
 * connection state asynchronously.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface INetworkService
{
    bool IsConnected { get; }
    string NetworkInterface { get; }
    string NetworkMac { get; }
    string NetworkIp { get; }
    string NetworkMask { get; }
    string NetworkDns1 { get; }
    string NetworkDns2 { get; }
    string NetworkDefaultGateway { get; }
    string NetworkSignalStrength { get; }
    string NetworkSsid { get; }

    Task UpdateConnectionStateAsync(bool isConnected);
    /// <summary>
    /// Each parameter defaults to an empty string, so callers can name only the values they have.
    /// </summary>
    void UpdateNetworkInformation(
        string networkInterface = "",
        string networkMac = "",
        string networkIp = "",
        string networkMask = "",
        string networkDns1 = "",
        string networkDns2 = "",
        string networkDefaultGateway = "",
        string networkSignalStrength = "",
        string networkSsid = ""
    );
}
