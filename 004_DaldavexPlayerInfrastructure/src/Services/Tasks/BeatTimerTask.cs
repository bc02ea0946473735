using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

/// <summary>
/// Sends a heartbeat every BeatTime seconds. Registered as a singleton, so a BeatTime change set
/// on Interval reaches the running timer.
/// </summary>
internal class BeatTimerTask : BaseTimerTask, IBeatTimerTask
{
    private ILoggerService _loggerService;
    private ISettingsProviderService _settingsProviderService;

    public BeatTimerTask(ILoggerService loggerService, IMediator mediator,
        ISettingsProviderService settingsProviderService) : base(mediator)
    {
        _loggerService = loggerService;
        _settingsProviderService = settingsProviderService;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        Interval = TimeSpan.FromSeconds(_settingsProviderService.Settings.BeatTime);

        // The first beat is sent at once, so the server versions arrive right after start-up.
        return Execute(cancellationToken);
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        // The timer is stopped during the beat so beats do not overlap.
        Stop();

        try
        {
            await Mediator.Send(new BeatCommand(), cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing beat", ex);
        }

        Start();
    }
}
