using System.Net;
using Daldavex.Player.Application.Commands.Pns;
using Daldavex.Player.Application.DTOs.Pns;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// Local remote control: while started, each POST to http://localhost:{port}/ carries one push
/// notification in the same JSON as the push socket and is processed as if it had been pushed.
/// </summary>
public class ControlService(ILoggerService loggerService, IMediator mediator) : IControlService
{
    private readonly object _lock = new();
    private HttpListener? _listener;

    /// <summary>
    /// A running service is stopped first, so a call with a new port moves it there.
    /// </summary>
    public void Start(int port)
    {
        lock (_lock)
        {
            Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/");

            try
            {
                listener.Start();
            }
            catch (Exception ex)
            {
                loggerService.Error($"Starting control service on port {port}", ex);
                listener.Close();
                return;
            }

            _listener = listener;
            _ = ListenAsync(listener);
            loggerService.Info($"Control service listening on port {port}");
        }
    }

    public void Stop()
    {
        lock (_lock)
        {
            _listener?.Close();
            _listener = null;
        }
    }

    private async Task ListenAsync(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;

            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception ex)
            {
                // Stop closes the listener, which ends the pending wait with an exception.
                if (listener.IsListening)
                    loggerService.Error("Control service stopped receiving", ex);
                return;
            }

            await ProcessRequestAsync(context);
        }
    }

    private async Task ProcessRequestAsync(HttpListenerContext context)
    {
        var response = context.Response;

        try
        {
            if (context.Request.HttpMethod != "POST")
            {
                response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                return;
            }

            using var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding);
            var message = await reader.ReadToEndAsync();
            var notification = message.DeserializeJson<Notification>();

            if (notification == null)
            {
                loggerService.Error($"Deserializing control notification. Message: {message}");
                response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            await mediator.Send(new ProcessNotificationCommand(notification));
            response.StatusCode = (int)HttpStatusCode.OK;
        }
        catch (Exception ex)
        {
            loggerService.Error("Processing control notification", ex);
            response.StatusCode = (int)HttpStatusCode.InternalServerError;
        }
        finally
        {
            response.Close();
        }
    }
}
