/*
 * Logging abstraction with info, warning and error levels; errors carry an exception.
 */
namespace Daldavex.Player.Updater.Application.Services
{
    public interface ILoggerService
    {
        void Info(string message);
        void Error(string message, Exception exception);
        void Warn(string message);
    }
}
