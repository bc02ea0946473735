/*
 * Builds the about screen's data from display and version values, current settings and the player
 * license. The license is loaded once, when the handler is constructed. Settings and display
 * values are read on every Handle call. The result is computed synchronously and returned as a
 * completed ValueTask.
 */
using Daldavex.Player.Application.DTOs.About;
using Daldavex.Player.Application.Services;
using Mediator;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.License;

namespace Daldavex.Player.Application.Queries.About;

internal class GetAboutInformationQueryHandler : IRequestHandler<GetAboutInformationQuery, AboutInfo>
{
    private readonly ISettingsProviderService _settingsProviderService;
    private readonly ISystemService _systemService;
    private readonly PlayerLicense _playerLicense;

    public GetAboutInformationQueryHandler(ILicenseRepository licenseRepository, ISettingsProviderService settingsProviderService, ISystemService systemService)
    {
        _settingsProviderService = settingsProviderService;
        _systemService = systemService;
        _playerLicense = licenseRepository.Load();
    }
    public ValueTask<AboutInfo> Handle(GetAboutInformationQuery request, CancellationToken cancellationToken)
    {
        return ValueTask.FromResult(new AboutInfo
        {
            Resolution = _systemService.DisplayWidth + " x " + _systemService.DisplayHeight,
            AppVersion = _systemService.Version,
            DeviceName = _settingsProviderService.Settings.DeviceName ?? "",
            ApiUrl = _settingsProviderService.Settings.WebScheme + "://" + _settingsProviderService.Settings.WebHost + ":" + _settingsProviderService.Settings.WebPort,
            BaseDomain = _settingsProviderService.ServerSettings.BaseDomain,
            LicenseType = _playerLicense.LicenseType,
            LicenseExpirationDate =_playerLicense.ExpirationDate.ToString(System.Globalization.CultureInfo.CurrentCulture)
        });
    }
}
