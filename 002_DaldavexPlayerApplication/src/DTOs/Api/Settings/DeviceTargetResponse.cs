/*
 * Holds a peer's network IP, port and synchronization key, and builds a WebSocket URL from them.
 */
namespace Daldavex.Player.Application.DTOs.Api.Settings;

public class DeviceTargetResponse
{
    public string SynchronizationKey { get; set; }
    public string Url => $"ws://{NetworkIp}:{SynchronizationPort}";
    public int SynchronizationPort { get; set; }
    public string NetworkIp { get; set; }
}
