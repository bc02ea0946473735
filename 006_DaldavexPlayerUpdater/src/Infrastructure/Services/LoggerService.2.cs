using Daldavex.Player.Updater.Application.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    /// <summary>
    /// Each call resolves the log4net logger from a new scope, so no logger is held between calls.
    /// </summary>
    public class LoggerService(IServiceScopeFactory serviceScopeFactory) : ILoggerService
    {
        public void Info(string message)
        {
            using var scope = serviceScopeFactory.CreateScope();
            var logger = scope.ServiceProvider.GetRequiredService<log4net.ILog>();

            logger.Info(message);
        }

        public void Error(string message, Exception exception)
        {
            using var scope = serviceScopeFactory.CreateScope();
            var logger = scope.ServiceProvider.GetRequiredService<log4net.ILog>();

            logger.Error(message, exception);
        }

        public void Warn(string message)
        {
            using var scope = serviceScopeFactory.CreateScope();
            var logger = scope.ServiceProvider.GetRequiredService<log4net.ILog>();

            logger.Warn(message);
        }
    }
}
