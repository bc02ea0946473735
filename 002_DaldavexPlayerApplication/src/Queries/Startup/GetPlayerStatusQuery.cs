/*
 * Gathers a startup summary of the player into one PlayerStatus: device name and flags from
 * settings, last internet and server activity with their alerts, screen size, API address, license
 * state, storage figures and OS version. The license and status aggregates are loaded once in the
 * constructor. Settings, storage and system values are read on each Handle call, so a handler
 * instance reports license and activity as they stood when it was built.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Startup;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.Queries.Startup;

public class GetPlayerStatusQuery : IRequest<PlayerStatus>;

internal class GetPlayerStatusQueryHandler
    : IRequestHandler<GetPlayerStatusQuery, PlayerStatus>
{
    private readonly PlayerLicense _playerLicense;
    private readonly Status? _status;
    private readonly IFileStorageService _fileStorageService;
    private readonly ISettingsProviderService _settingsProviderService;
    private readonly ISystemService _systemService;

    public GetPlayerStatusQueryHandler(
        ILicenseRepository licenseRepository,
        IFileStorageService fileStorageService,
        ISettingsProviderService settingsProviderService,
        IStatusRepository statusRepository,
        ISystemService systemService)
    {
        _fileStorageService = fileStorageService;
        _settingsProviderService = settingsProviderService;
        _systemService = systemService;
        // Loading here means both repositories are read when the handler is constructed, not once
        // per query.
        _playerLicense = licenseRepository.Load();
        _status = statusRepository.Load();
    }

    public ValueTask<PlayerStatus> Handle(GetPlayerStatusQuery request, CancellationToken cancellationToken)
    {
        var playerStatus = new PlayerStatus
        {
            Name = _settingsProviderService.Settings.DeviceName,
            ShowStartupSummary = _settingsProviderService?.Settings?.ShowStartupSummary ?? false,
            IsRegistered = _settingsProviderService!.IsRegistered,
            LastInternetConnection = new()
            {
                ConnectionDate = _status!.LastInternetActivity,
                Alert = _status.InternetActivityAlert
            },
            LastServerConnection = new()
            {
                ConnectionDate = _status.LastServerActivity,
                Alert = _status.ServerActivityAlert
            },
            Resolution = new()
            {
                Width = _settingsProviderService.Settings.Width,
                Height = _settingsProviderService.Settings.Height
            },
            ApplicationInfo = new()
            {
                ApiUrl = $"{_settingsProviderService.Settings.WebScheme}://{_settingsProviderService.Settings.WebHost}",
                BaseDomain = _settingsProviderService.ServerSettings!.BaseDomain,
                CurrentVersion = _systemService.Version,
                NewVersionAvailable = false
            },
            License = new()
            {
                ExpirationDate = _playerLicense.ExpirationDateString,
                Expired = _playerLicense.IsExpired,
                Type = _playerLicense.LicenseType
            },
            Storage = new()
            {
                Available = _fileStorageService.AvailableStorage,
                Total = _fileStorageService.TotalStorage,
                Alert = _fileStorageService.MinimumAvailableStorageAlert
            },
            OperativeSystem = new()
            {
                OS = _systemService.OsVersion
            },
            UseNativeWebView = _settingsProviderService.Settings.UseNativeWebView
        };

        // Every value is collected synchronously, so the result goes back as a completed
        // ValueTask.
        return ValueTask.FromResult(playerStatus);
    }
}
