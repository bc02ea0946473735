/*
 * Asks the downloads worker to check its queue every 5 seconds, but only while the network is up
 * and the device is registered.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

internal class QueueCheckerTimerTask : BaseTimerTask, IQueueCheckerTimerTask
{
    private IDownloadsWorkerService _downloadsQueueService;
    private INetworkService _networkService;
    private ISettingsProviderService _settingsProviderService;

    public QueueCheckerTimerTask(IMediator mediator, IDownloadsWorkerService downloadsQueueService,
        INetworkService networkService, ISettingsProviderService settingsProviderService) : base(mediator)
    {
        _downloadsQueueService = downloadsQueueService;
        _networkService = networkService;
        _settingsProviderService = settingsProviderService;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        Interval = TimeSpan.FromSeconds(5);

        // Runs the first check at once; the Start at the end of Execute then begins the 5-second
        // cycle.
        return Execute(cancellationToken);
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        // Stopping before the check and starting after it keeps the next tick from arriving while
        // a check is still running.
        Stop();

        // When offline or unregistered, the check is skipped but the timer still restarts.
        if (_networkService.IsConnected && _settingsProviderService.IsRegistered)
            await _downloadsQueueService.CheckDownloadQueueAsync();

        Start();
    }
}
