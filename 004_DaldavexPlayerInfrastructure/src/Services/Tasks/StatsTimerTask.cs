/*
 * Syncs playback and session statistics through the mediator on a timer, each kind only when its
 * logging setting is on.
 */
using Daldavex.Player.Application.Commands.Stats;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

internal class StatsTimerTask : BaseTimerTask, IStatsTimerTask
{
    private IEnvironmentService _environmentService;
    private ISettingsProviderService _settingsProviderService;

    public StatsTimerTask(IMediator mediator, IEnvironmentService environmentService,
        ISettingsProviderService settingsProviderService) : base(mediator)
    {
        _environmentService = environmentService;
        _settingsProviderService = settingsProviderService;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        // 120 seconds in test mode, otherwise 1200 seconds (20 minutes); InitializeAsync only
        // starts the timer and doesn't sync at once.
        Interval = TimeSpan.FromSeconds(_environmentService.TestModeEnabled ? 120 : 1200);

        Start();

        return Task.CompletedTask;
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        Stop();

        // Settings are read on every tick, so turning either flag on or off takes effect at the
        // next sync.
        if (_settingsProviderService.Settings.ContentEventsLogging)
            await Mediator.Send(new SyncProofOfPlayStatsCommand(), cancellationToken);

        if (_settingsProviderService.Settings.UserEventsLogging)
            await Mediator.Send(new SyncSessionStatsCommand(), cancellationToken);

        // Both syncs are awaited before the timer restarts.
        Start();
    }
}
