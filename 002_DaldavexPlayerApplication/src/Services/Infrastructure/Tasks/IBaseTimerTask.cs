/*
 * Declares a timer task with a settable interval, asynchronous initialization with an optional
 * cancellation token, and start and stop.
 */
namespace Daldavex.Player.Application.Services.Infrastructure.Tasks;

public interface IBaseTimerTask
{
    TimeSpan Interval { get; set; }
    Task InitializeAsync(
        CancellationToken cancellationToken = default);
    void Start();
    void Stop();
}
