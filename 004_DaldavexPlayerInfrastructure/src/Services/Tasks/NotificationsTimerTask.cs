using Daldavex.Player.Application.Commands.Notifications;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

/// <summary>
/// Sends the start-up notifications once, then every minute sends the queued notifications and
/// refreshes the alerts.
/// </summary>
internal class NotificationsTimerTask : BaseTimerTask, INotificationsTimerTask
{
    private ILoggerService _loggerService;

    public NotificationsTimerTask(ILoggerService loggerService, IMediator mediator) : base(mediator)
    {
        _loggerService = loggerService;
    }

    public override async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        Interval = TimeSpan.FromSeconds(60);

        try
        {
            await Mediator.Send(new ProcessStartupNotificationsCommand(), cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing startup notifications", ex);
        }

        Start();
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        // The timer is stopped during the sync so runs do not overlap.
        Stop();

        try
        {
            await Mediator.Send(new ProcessNotificationsCommand(), cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing notifications", ex);
        }

        Start();
    }
}
