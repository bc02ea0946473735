using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

/// <summary>
/// Reads the connection state and the details of the active network interface every five seconds
/// and hands them to the network service.
/// </summary>
internal class NetworkStateTimerTask : BaseTimerTask, INetworkStateTimerTask
{
    private ILoggerService _loggerService;
    private INetworkService _networkService;

    public NetworkStateTimerTask(ILoggerService loggerService, IMediator mediator, INetworkService networkService)
        : base(mediator)
    {
        _loggerService = loggerService;
        _networkService = networkService;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        Interval = TimeSpan.FromSeconds(5);

        // The first check runs at once, so the state is known before the other tasks start.
        return Execute(cancellationToken);
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        Stop();

        try
        {
            var networkInterface = GetActiveInterface();
            var isConnected = NetworkInterface.GetIsNetworkAvailable() && networkInterface != null;

            // The details are set before the state, so handlers of the state change read them.
            if (networkInterface != null)
                UpdateNetworkInformation(networkInterface);

            await _networkService.UpdateConnectionStateAsync(isConnected);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Checking network state", ex);
        }

        Start();
    }

    /// <summary>
    /// The first interface that is up, is not loopback or tunnel and has an IPv4 address; one with
    /// a default gateway is preferred.
    /// </summary>
    private static NetworkInterface? GetActiveInterface()
    {
        var candidates = NetworkInterface.GetAllNetworkInterfaces()
            .Where(ni => ni.OperationalStatus == OperationalStatus.Up &&
                         ni.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                         ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                         ni.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
            .ToList();

        return candidates.FirstOrDefault(ni => ni.GetIPProperties().GatewayAddresses
                   .Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork)) ??
               candidates.FirstOrDefault();
    }

    private void UpdateNetworkInformation(NetworkInterface networkInterface)
    {
        var properties = networkInterface.GetIPProperties();
        var address = properties.UnicastAddresses
            .First(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
        var dns = properties.DnsAddresses
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
            .Select(a => a.ToString())
            .ToList();
        var gateway = properties.GatewayAddresses
            .FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString();

        var (ssid, signal) = GetWirelessDetails(networkInterface);
        _networkService.UpdateNetworkInformation(
            networkInterface.Name,
            string.Join(":", networkInterface.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))),
            address.Address.ToString(),
            address.IPv4Mask?.ToString() ?? string.Empty,
            dns.ElementAtOrDefault(0) ?? string.Empty,
            dns.ElementAtOrDefault(1) ?? string.Empty,
            gateway ?? string.Empty,
            signal,
            ssid);
    }

    /// <summary>
    /// SSID and signal (percent) of a wireless interface, read from netsh; empty for a wired
    /// interface or when netsh fails.
    /// </summary>
    private (string Ssid, string Signal) GetWirelessDetails(NetworkInterface networkInterface)
    {
        string ssid = string.Empty, signal = string.Empty;
        if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211)
            return (ssid, signal);

        try
        {
            using var process = Process.Start(new ProcessStartInfo
            {
                FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\System32\netsh.exe"),
                Arguments = "wlan show interfaces",
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true
            });
            var output = process!.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // One block of "Key : Value" lines per interface, each block starting with its Name.
            string? name = null;
            foreach (var line in output.Split('\n'))
            {
                var parts = line.Split(':', 2);
                if (parts.Length < 2)
                    continue;

                var (key, value) = (parts[0].Trim(), parts[1].Trim());
                if (key == "Name")
                    name = value;
                else if (name == networkInterface.Name && key == "SSID")
                    ssid = value;
                else if (name == networkInterface.Name && key == "Signal")
                    signal = value.TrimEnd('%');
            }
        }
        catch (Exception ex)
        {
            _loggerService.Error("Reading wireless network details", ex);
        }

        return (ssid, signal);
    }
}
