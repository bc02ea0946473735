/*
 * Keeps a WebSocket connection to the push notification server and passes each received text
 * message to the mediator as a Notification. A 5-second timer drives it. Each tick stops the timer
 * and connects if the device is registered, a WebSocket URL is set and the network is up. It then
 * stays in the receive loop until the socket leaves the Open state or fails, and only then
 * restarts the timer. So a tick can last as long as the connection, and a dropped connection is
 * retried on a later tick with a fresh socket.
 */
using System.Net.WebSockets;
using System.Text;
using System.Web;
using Daldavex.Player.Application.Commands.Pns;
using Daldavex.Player.Application.DTOs.Pns;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

internal class PushNotificationsServiceTimerTask : BaseTimerTask, IPushNotificationsServiceTimerTask
{
    private readonly IMediator _mediator;
    private ILoggerService _loggerService;
    private INetworkService _networkService;
    private ISettingsProviderService _settingsProviderService;
    /// <summary>
    /// Replaced after it closes or aborts, since a ClientWebSocket cannot connect a second time.
    /// </summary>
    private ClientWebSocket _webSocket;

    public PushNotificationsServiceTimerTask(ILoggerService loggerService, IMediator mediator,
        INetworkService networkService, ISettingsProviderService settingsProviderService) : base(mediator)
    {
        _loggerService = loggerService;
        _networkService = networkService;
        _settingsProviderService = settingsProviderService;
        _mediator = mediator;
        _webSocket = new ClientWebSocket();
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        Interval = TimeSpan.FromSeconds(5);
        Start();
        return Task.CompletedTask;
    }

    private Uri GetWebSocketUri()
    {
        // Refreshed first so that a new device key or server URL applies to this connection.
        _settingsProviderService.Refresh();
        var queryParams = HttpUtility.ParseQueryString(string.Empty);
        queryParams.Add("app", "ds");
        queryParams.Add("accesskey", _settingsProviderService.PrivateSettings.DeviceKey);
        // The built query replaces any query string already in the configured URL, and the
        // collection from ParseQueryString URL-encodes its values, so the device key is escaped.
        var uriBuilder = new UriBuilder(_settingsProviderService.ServerSettings.WebsocketUrl)
        {
            Query = queryParams.ToString()
        };
        return new Uri(uriBuilder.ToString());
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        Stop();
        await ConnectAsync(cancellationToken);
        Start();
    }

    private async Task ConnectAsync(CancellationToken cancellationToken)
    {
        if (!_settingsProviderService.IsRegistered ||
            string.IsNullOrEmpty(_settingsProviderService.ServerSettings.WebsocketUrl))
            return;

        if (!_networkService.IsConnected)
            return;

        // A new socket is in the None state, which matches no case and falls through to the
        // connect below.
        switch (_webSocket.State)
        {
            case WebSocketState.Aborted:
            case WebSocketState.CloseReceived:
            case WebSocketState.CloseSent:
            case WebSocketState.Closed:
                _webSocket.Dispose();
                _webSocket = new ClientWebSocket();
                break;

            // Returning here avoids a second ConnectAsync on a socket that is already in use.
            case WebSocketState.Connecting:
            case WebSocketState.Open:
                return;
        }

        try
        {
            await _webSocket.ConnectAsync(GetWebSocketUri(), cancellationToken);
            _loggerService.Debug("Pns connection up!");
            // Awaited inside the try, so cancellation and errors the receive loop doesn't catch
            // end up in the warning below.
            await ReceiveAsync(cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Warn($"Error connecting to {_settingsProviderService.ServerSettings.WebsocketUrl}");
        }
    }

    private async Task ReceiveAsync(CancellationToken cancellationToken)
    {
        // Receives of up to 10 KB are gathered until the end of the message, so a longer or
        // fragmented text message reaches ProcessMessageAsync whole.
        var buffer = new byte[1024 * 10];
        using var message = new MemoryStream();

        while (_webSocket.State == WebSocketState.Open)
            try
            {
                var result = await _webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);

                switch (result.MessageType)
                {
                    case WebSocketMessageType.Text:
                        // Only result.Count bytes are kept, because the buffer is reused across
                        // receives.
                        message.Write(buffer, 0, result.Count);
                        if (!result.EndOfMessage) break;
                        // Decoding only after all fragments are joined keeps a multi-byte UTF-8
                        // character that is split across receives intact; GetBuffer with the
                        // stream length avoids a copy.
                        await ProcessMessageAsync(Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length));
                        // Empties the stream for the next message while keeping its capacity.
                        message.SetLength(0);
                        break;

                    // After a Close frame the socket is no longer Open, so the while loop ends
                    // after this case.
                    case WebSocketMessageType.Close:
                        _loggerService.Debug("Pns connection closed!");
                        break;

                    // Binary messages land here and are dropped.
                    default:
                        _loggerService.Warn("Receive message in unknown format");
                        break;
                }
            }
            catch (WebSocketException wsex)
            {
                _loggerService.Debug("Pns connection down!");

                // After a socket error the loop ends; Execute restarts the timer, whose next tick
                // connects again.
                return;
            }
    }

    private async Task ProcessMessageAsync(string message)
    {
        try
        {
            // Any exception from deserializing or handling is caught and logged below, so one bad
            // message doesn't end the receive loop.
            var notification = message.DeserializeJson<Notification>();

            if (notification == null)
            {
                _loggerService.Error($"Deserializing push notification. Message: {message}");
                return;
            }

            await _mediator.Send(new ProcessNotificationCommand(notification));
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Processing push notification. Message: {message}", ex);
        }
    }
}
