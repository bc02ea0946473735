using Daldavex.Player.Application.Commands.ProofOfDisplay;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

/// <summary>
/// Sends the stored proof-of-display evidences on the same timing as the statistics.
/// </summary>
internal class ProofOfDisplayEvidencesTimerTask : BaseTimerTask, IProofOfDisplayEvidencesTimerTask
{
    private IEnvironmentService _environmentService;
    private ILoggerService _loggerService;

    public ProofOfDisplayEvidencesTimerTask(IEnvironmentService environmentService, ILoggerService loggerService,
        IMediator mediator) : base(mediator)
    {
        _environmentService = environmentService;
        _loggerService = loggerService;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        // Test mode uses 120 seconds, otherwise 1200 seconds (20 minutes), as the stats task.
        Interval = TimeSpan.FromSeconds(_environmentService.TestModeEnabled ? 120 : 1200);

        Start();

        return Task.CompletedTask;
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        // The timer is stopped during the sync so runs do not overlap.
        Stop();

        try
        {
            await Mediator.Send(new SyncProofOfDisplayEvidencesCommand(), cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Syncing proof of display evidences", ex);
        }

        Start();
    }
}
