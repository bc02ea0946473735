/*
 * Initialize and Stop bracket the logging lifetime.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ILoggerFactory
{
    void Initialize();
    void Stop();
}
