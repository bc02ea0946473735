/*
 * Sends the player's periodic heartbeat. Each call stamps the last activity time on the status.
 * When the network is connected it also stamps internet activity, builds a request from the
 * status, license and settings aggregates plus device and network details, sends it through the
 * status service, copies the versions in the reply back into the three aggregates and saves all
 * three repositories. When offline only the status is saved. The three aggregates are loaded once
 * in the constructor and reused by every Handle call on the same handler instance.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Api.Status;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class BeatCommandHandler : IRequestHandler<BeatCommand>
{
  private readonly IFileStorageService _fileStorageService;
  private readonly ILicenseRepository _licenseRepository;
  private readonly ILoggerService _loggerService;
  private readonly INetworkService _networkService;
  /// <summary>
  /// Loaded once in the constructor, like _settingsCollection and _status; Handle and its helpers
  /// read and change these same objects rather than reloading them.
  /// </summary>
  private readonly PlayerLicense _playerLicense;
  private readonly SettingsCollection _settingsCollection;
  private readonly ISettingsRepository _settingsRepository;
  private readonly Status _status;
  private readonly IStatusRepository _statusRepository;
  private readonly IStatusService _statusService;
  private readonly ISystemService _systemService;

  public BeatCommandHandler(ILicenseRepository licenseRepository, ILoggerService loggerService,
    INetworkService networkService, ISettingsRepository settingsRepository, IStatusRepository statusRepository,
    IStatusService statusService, ISystemService systemService, IFileStorageService fileStorageService)
  {
    _licenseRepository = licenseRepository;
    _loggerService = loggerService;
    _networkService = networkService;
    _settingsRepository = settingsRepository;
    _statusRepository = statusRepository;
    _statusService = statusService;
    _systemService = systemService;
    _fileStorageService = fileStorageService;

    _status = _statusRepository.Load();
    _playerLicense = _licenseRepository.Load();
    _settingsCollection = _settingsRepository.Load();
  }

  public async ValueTask<Unit> Handle(BeatCommand request, CancellationToken cancellationToken)
  {
    _status.UpdateLastActivity();

    if (_networkService.IsConnected)
    {
      _status.UpdateLastInternetActivity();

      try
      {
        // BuildRequest runs before the call, so if BeatAsync throws an ApiException,
        // ProcessResponse is skipped and the aggregates keep their old versions.
        var response = await _statusService.BeatAsync(BuildRequest());
        ProcessResponse(response);
        _loggerService.Debug($"Beat request processed. {response}");
      }
      catch (ApiException e)
      {
        // The reply was not applied, yet status and settings are still marked for update so the
        // activity timestamps set above reach the store; the license is not marked.
        _loggerService.Error("Processing Beat request", e);

        _statusRepository.Update(_status);
        _settingsRepository.Update(_settingsCollection);
      }

      // Reached after success or an ApiException; any other exception leaves Handle before these
      // saves, so none of the three repositories is saved.
      await _statusRepository.SaveChangesAsync(cancellationToken);
      await _settingsRepository.SaveChangesAsync(cancellationToken);
      await _licenseRepository.SaveChangesAsync(cancellationToken);
    }
    else
    {
      // Offline path: only the status, carrying the new last activity time, is marked and saved;
      // settings and license stay untouched.
      _statusRepository.Update(_status);
      await _statusRepository.SaveChangesAsync(cancellationToken);
    }

    return Unit.Value;
  }

  private BeatRequest BuildRequest()
  {
    // Reports the versions the player holds now, read from the aggregates loaded in the
    // constructor, with the numeric version code sent as a string.
    return new BeatRequest
    {
      ActiveAudioVersion = _status.ActiveAudioVersion,
      ActiveContentVersion = _status.ActiveContentVersion,
      LicenseVersion = _playerLicense.LicenseVersion,
      ScheduledAudioVersion = _status.ScheduledAudioVersion,
      ScheduledContentVersion = _status.ScheduledContentVersion,
      ScheduledTasksVersion = _status.ScheduledTasksVersion,
      SettingsVersion = _settingsCollection.SettingsVersion,
      SoftwareVersion = _systemService.VersionCode.ToString(),
      TaskVersion = _status.TaskVersion,
      DeviceSummary = BuildSummary()
    };
  }

  private Dictionary<string, object> BuildSummary()
  {
    // Keys are fixed; values this player cannot supply go out as the literal text NOT SUPPORTED,
    // storage sizes use the D specifier for plain decimal digits, and ApiSupportedVersion is
    // always the string 2.
    return new Dictionary<string, object>
    {
      { "DaldavexFirmwareVersion", _systemService.Version },
      { "DaldavexInstallation", _settingsCollection.InstallationDate },
      { "DaldavexLastStart", _settingsCollection.LastStartDate },
      { "DaldavexLastUpdate", _settingsCollection.LastUpdateDate },
      { "OsVersion", _systemService.OsVersion },
      { "PlayerModel", _systemService.Model },
      { "InstallationId", _settingsCollection.InstallationId },
      { "NetworkInterface", _networkService.NetworkInterface },
      { "NetworkMac", _networkService.NetworkMac },
      { "NetworkIp", _networkService.NetworkIp },
      { "NetworkMask", _networkService.NetworkMask },
      { "NetworkDns1", _networkService.NetworkDns1 },
      { "NetworkDns2", _networkService.NetworkDns2 },
      { "NetworkDefaultGateway", _networkService.NetworkDefaultGateway },
      { "NetworkSignalStrength", _networkService.NetworkSignalStrength },
      { "NetworkSSID", _networkService.NetworkSsid },
      { "NetworkImei", "NOT SUPPORTED" },
      { "StateCharging", "NOT SUPPORTED" },
      { "ScreenIsAwake", "NOT SUPPORTED" },
      { "ScreenIsLocked", "NOT SUPPORTED" },
      { "Platform", _systemService.Platform },
      { "InternalStorageTotal", _fileStorageService.TotalStorage.ToString("D") },
      { "InternalStorageAvailable", _fileStorageService.AvailableStorage.ToString("D") },
      { "ApiSupportedVersion", "2" }
    };
  }

  /// <summary>
  /// Applies a successful reply: each version in the response is copied into the status and the
  /// last server activity is stamped, then the remote settings version and the license version are
  /// stored. Each aggregate is only marked for update here; Handle does the saves.
  /// </summary>
  private void ProcessResponse(BeatResponse response)
  {
    // Status
    _status.SetActiveAudioVersion(response.AudioVersion);
    _status.SetActiveContentVersion(response.ContentVersion);
    _status.SetScheduledAudioVersion(response.ScheduledAudioVersion);
    _status.SetScheduledContentVersion(response.ScheduledContentVersion);
    _status.SetScheduledTasksVersion(response.ScheduledTasksVersion);
    _status.SetSoftwareVersion(response.SoftwareVersion);
    _status.SetTaskVersion(response.TaskVersion);
    _status.UpdateLastServerActivity();

    _statusRepository.Update(_status);


    // Settings

    _settingsCollection.SetRemoteSettingsVersion(response.SettingsVersion);
    _settingsRepository.Update(_settingsCollection);

    // License
    _playerLicense.SetLicenseVersion(response.LicenseVersion);
    _licenseRepository.Update(_playerLicense);
  }
}
