using Daldavex.Player.Application.DTOs.Logging;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ILoggerService
{
    /// <summary>
    /// Sends a structured event to the server log (e.g., action traceability).
    /// No-ops when the kind is disabled in the client settings.
    /// </summary>
    void Log(LogEvent logEvent);

    /// <summary>
    /// Local log levels, separate from the server-bound Log(LogEvent).
    /// </summary>
    void Debug(object message, Exception? exception = null);
    void Info(object message, Exception? exception = null);
    void Warn(object message, Exception? exception = null);
    void Error(object message, Exception? exception = null);
    void Fatal(object message, Exception? exception = null);
}
