using Daldavex.Player.Updater.Application.Services;
using log4net;

namespace Daldavex.Player.Updater.Infrastructure.Services;

/// <summary>
/// Thin wrapper so services log through an injectable interface; all messages go to the
/// LoggerService logger.
/// </summary>
public class LoggerService : ILoggerService
{
    public void Info(string message)
    {
        _logger.Info(message);
    }

    public void Error(string message, Exception exception)
    {
        _logger.Error(message, exception);
    }

    public void Warn(string message)
    {
        _logger.Warn(message);
    }

    private readonly ILog _logger = LogManager.GetLogger(typeof(LoggerService));
}
