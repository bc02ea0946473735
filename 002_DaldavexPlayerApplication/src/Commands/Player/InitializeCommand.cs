/*
 * Brings the player up at startup in a fixed sequence: file storage is initialized, then the
 * logger factory, then a banner with the version name is logged, then the settings are updated and
 * saved, and last the network state timer task is started. Each step is awaited before the next
 * begins, so an exception in one stops the rest.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class InitializeCommand : IRequest;

internal class InitializeCommandHandler : IRequestHandler<InitializeCommand>
{
  private readonly IFileStorageService _fileStorageService;
  private readonly ILoggerFactory _loggerFactory;
  private readonly ILoggerService _loggerService;
  private readonly INetworkStateTimerTask _networkStateTimerTask;
  private readonly ISettingsRepository _settingsRepository;
  private readonly ISystemService _systemService;
  private readonly ISettingsProviderService _settingsProviderService;

  public InitializeCommandHandler(IFileStorageService fileStorageService, ILoggerFactory loggerFactory,
    ILoggerService loggerService, INetworkStateTimerTask networkStateTimerTask, ISettingsRepository settingsRepository,
    ISystemService systemService, ISettingsProviderService settingsProviderService)
  {
    _fileStorageService = fileStorageService;
    _loggerFactory = loggerFactory;
    _loggerService = loggerService;
    _networkStateTimerTask = networkStateTimerTask;
    _settingsRepository = settingsRepository;
    _systemService = systemService;
    _settingsProviderService = settingsProviderService;
  }

  /// <summary>
  /// The token goes to the storage, settings save and timer steps; the logger steps take none.
  /// </summary>
  public async ValueTask<Unit> Handle(InitializeCommand request, CancellationToken cancellationToken)
  {
    // File storage.
    await _fileStorageService.InitializeAsync(cancellationToken);

    // Init LoggerService
    _loggerFactory.Initialize();

    // Log initialization
    _loggerService.Info("-_-_-_-_-_-_-_-_-_-_-_-_-_-");
    _loggerService.Info("----  Initializing...  ----");
    _loggerService.Info("----  Version: " + _systemService.VersionName + "   ----");

    // Check or Initialize App Settings.
    await CheckOrInitializeSettingsAsync(cancellationToken);

    // Start NetworkStateTask.
    await _networkStateTimerTask.InitializeAsync(cancellationToken);

    return Unit.Value;
  }

  /// <summary>
  /// Loads the settings, calls each setter on every start, marks the collection for update and
  /// saves it; whether a setter keeps an existing value is decided inside SettingsCollection.
  /// </summary>
  private async Task CheckOrInitializeSettingsAsync(CancellationToken cancellationToken)
  {
    var settingsCollection = _settingsRepository.Load();

    // Installation Id
    settingsCollection.SetInstallationId();

    // Installation Date
    settingsCollection.SetInstallationDate();

    // Last start Date
    settingsCollection.UpdateLastStartDate();

    // Last app update date
    settingsCollection.SetLastUpdateDate();

    // Daldavex Version.
    settingsCollection.SetApplicationVersion(_systemService.VersionName);

    // Restart to false
    settingsCollection.SetRestartApp(false);

    _settingsRepository.Update(settingsCollection);

    // The provider is refreshed only after the save has completed; if SaveChangesAsync throws, the
    // refresh is skipped.
    await _settingsRepository.SaveChangesAsync(cancellationToken);
    
    // Refresh settings provider
    _settingsProviderService.Refresh();
  }
}
