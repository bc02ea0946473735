/*
 * Forwards application log calls to a log4net ILog. Log routes a LogEvent to the level method
 * matching its Level string. Each level method checks that the level is enabled before writing
 * through the underlying ILogger.
 */
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.Services.Infrastructure;
using log4net;

namespace Daldavex.Player.Infrastructure.Services;

public class Log4NetLoggerService : ILoggerService
{
    private readonly ILog _log4Net;

    public Log4NetLoggerService(ILog log)
    {
        _log4Net = log;
    }

    public void Log(LogEvent logEvent)
    {
        // Levels match by exact, case-sensitive name; any other value, including null, falls
        // through every case and the event is dropped without error.
        switch (logEvent.Level)
        {
            case "Info":
                Info(logEvent.Message, logEvent.Exception);
                break;
            case "Debug":
                Debug(logEvent.Message, logEvent.Exception);
                break;
            case "Warn":
                Warn(logEvent.Message, logEvent.Exception);
                break;
            case "Error":
                Error(logEvent.Message, logEvent.Exception);
                break;
            case "Fatal":
                Fatal(logEvent.Message, logEvent.Exception);
                break;
        }
    }

    public void Debug(object message, Exception exception = null)
    {
        // The enabled check reads the configured level, so disabled calls return without reaching
        // log4net's logger.
        if (_log4Net.IsDebugEnabled)
        {
            // Passing this type as the stack boundary lets log4net take location information from
            // the frame that called this wrapper rather than from the wrapper itself.
            _log4Net.Logger.Log(typeof(Log4NetLoggerService), log4net.Core.Level.Debug, message, exception);
        }
    }

    public void Info(object message, Exception exception = null)
    {
        if (_log4Net.IsInfoEnabled)
        {
            _log4Net.Logger.Log(typeof(Log4NetLoggerService), log4net.Core.Level.Info, message, exception);
        }
    }

    public void Warn(object message, Exception exception = null)
    {
        if (_log4Net.IsWarnEnabled)
        {
            _log4Net.Logger.Log(typeof(Log4NetLoggerService), log4net.Core.Level.Warn, message, exception);
        }
    }

    public void Error(object message, Exception exception = null)
    {
        if (_log4Net.IsErrorEnabled )
        {
            _log4Net.Logger.Log(typeof(Log4NetLoggerService), log4net.Core.Level.Error, message, exception);
        }
    }

    public void Fatal(object message, Exception exception = null)
    {
        if (_log4Net.IsFatalEnabled)
        {
            _log4Net.Logger.Log(typeof(Log4NetLoggerService), log4net.Core.Level.Fatal, message, exception);
        }
    }
}
