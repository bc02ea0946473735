/*
 * Sends the auto-registration code, along with device details and restrictions, to the account API
 * and acts on the registration state in the reply. A requested state passes the simplified code to
 * the registration service. A confirmed state applies the new credentials, stores the returned
 * settings and license, and then announces completion. Any other state is only logged. The caller
 * gets the state back, or state 3 when an ApiException is thrown by any of these steps; other
 * exception types are not caught.
 */
using Daldavex.Player.Application.DTOs.Api.Account;
using Daldavex.Player.Application.DTOs.Api.Restrictions;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Mediator;

namespace Daldavex.Player.Application.Commands.Registration;

internal class AutoRegistrationCommandHandler : IRequestHandler<AutoRegistrationCommand, AutoRegistrationResponse>
{
	private IAccountService _accountService;
	private ILicenseRepository _licenseRepository;
	private ILoggerService _loggerService;
	private IRegistrationService _registrationService;
	private ISettingsProviderService _settingsProviderService;
	private ISettingsRepository _settingsRepository;
	private ISystemService _systemService;

	public AutoRegistrationCommandHandler(IAccountService accountService, ILicenseRepository licenseRepository, ILoggerService loggerService, IRegistrationService registrationService, ISettingsProviderService settingsProviderService, ISettingsRepository settingsRepository, ISystemService systemService)
	{
		_accountService = accountService;
		_licenseRepository = licenseRepository;
		_loggerService = loggerService;
		_registrationService = registrationService;
		_settingsProviderService = settingsProviderService;
		_settingsRepository = settingsRepository;
		_systemService = systemService;
	}

	public async ValueTask<AutoRegistrationResponse> Handle(AutoRegistrationCommand request, CancellationToken cancellationToken)
	{
		try
		{
			var response = await _accountService.AutoRegistrationAsync(BuildRequest(request.AutoRegistrationCode));

			// Only states 0 and 1 have their own branches; every other value, 2 included, falls to
			// the default branch.
			switch (response.RegistrationState)
			{
				case 0: // REQUESTED
					await _registrationService.RequestRegistrationAsync(request.AutoRegistrationCode, response.SimplifiedCode);

					_loggerService.Debug($"Registration requested. Simplified code: {response.SimplifiedCode}");
					break;

				case 1: // CONFIRMED
					// Credentials are applied to the account service before anything is saved. If
					// a later step throws, the service already holds them even though the stored
					// settings or license may not have been written.
					_accountService.UpdateCredentials(response.DeviceKey, response.DevicePassword);

					await SaveSettingsAsync(response.DeviceKey, response.DevicePassword, response.SettingsVersion, response.Settings, cancellationToken);
					await SaveLicenseAsync(response.LicenseVersion, response.License, cancellationToken);

					// Completion is announced only after both the settings and the license are
					// saved.
					await _registrationService.NotifyRegistrationCompletedAsync(cancellationToken);

					_loggerService.Info("Registration completed!");
					break;

				default:
					// The log says expired for state 2 and rejected for any other unmatched value.
					// The method still returns that state unchanged.
					_loggerService.Warn($"Auto registration code {(response.RegistrationState == 2 ? "expired!" : "rejected!")}. Recreating new code...");
					break;
			}

			return new AutoRegistrationResponse
			{
				RegistrationState = response.RegistrationState
			};
		}
		catch (ApiException ex)
		{
			_loggerService.Error("Processing AutoRegistration request", ex);
		}

		// Reached only after a caught ApiException, so the caller sees 3 whichever step failed,
		// even if the server had confirmed registration.
		return new AutoRegistrationResponse
		{
			RegistrationState = 3
		};
	}

	private AutoRegistrationRequest BuildRequest(string autoRegistrationCode)
	{
		return new AutoRegistrationRequest
		{
			RegistrationCode = autoRegistrationCode,
			Settings = GetSettingsForRegistration(),
			Restrictions = RestrictionsBuilder.Build()
		};
	}

	/// <summary>
	/// Width and height keep their own types in the object map, while VersionCode and WebPort are
	/// converted to strings. Brand and Manufacturer both carry the manufacturer, and MarketingName
	/// and Serial are fixed text.
	/// </summary>
	private Dictionary<string, object> GetSettingsForRegistration()
	{
		return new Dictionary<string, object>
		{
			{ "Platform", _systemService.Platform },
			{ "DisplayWidth", _systemService.DisplayWidth },
			{ "DisplayHeight", _systemService.DisplayHeight },
			{ "Brand", _systemService.Manufacturer },
			{ "Manufacturer", _systemService.Manufacturer },
			{ "MarketingName", "unknown" },
			{ "DeviceName", _systemService.MachineName },
			{ "Model", _systemService.Model },
			{ "Serial", "unknown" },
			{ "VersionCode", _systemService.VersionCode.ToString() },
			{ "VersionName", _systemService.VersionName },
			{ "WebProtocol", _settingsProviderService.Settings.WebScheme },
			{ "WebServer", _settingsProviderService.Settings.WebHost },
			{ "WebPort", _settingsProviderService.Settings.WebPort.ToString() },
			{ "InstallationId", _settingsProviderService.PrivateSettings.InstallationId }
		};
	}

	private async Task SaveSettingsAsync(string deviceKey, string devicePassword, int settingsVersion, DTOs.Api.Settings.SettingsResponse settings, CancellationToken cancellationToken = default)
	{
		var systemSettings = _settingsRepository.Load();

		systemSettings.SetCredentials(deviceKey, devicePassword);
		// The same version number is passed for both arguments.
		systemSettings.SetSettingsVersion(settingsVersion, settingsVersion);

		systemSettings.SetAutoLaunch(settings.AutoLaunch);
		systemSettings.SetAutoRestart(settings.AutoRestart, settings.AutoRestartTime);
		systemSettings.SetAutoUpdate(settings.AutoUpdate);
		systemSettings.SetBeatTime(settings.BeatTime);
		systemSettings.SetBackgroundMedia(settings.EnableBackground, settings.LandscapeBackgroundMedia, settings.PortraitBackgroundMedia);
		systemSettings.SetContentEventsLogging(settings.ContentEventsLogging);
		systemSettings.SetDeviceName(settings.Name);
		systemSettings.SetHardwareRotation(settings.HardwareRotation, settings.HardwareAngleRotation);
		systemSettings.SetIdleTime(settings.IdleTime);
		systemSettings.SetLockSettings(settings.LockSettings, settings.LockPassword);
		systemSettings.SetOverwriteResolution(settings.OverwriteResolution);
		systemSettings.SetPivot(settings.PivotX, settings.PivotY);
		systemSettings.SetResolution(settings.Width, settings.Height);
		systemSettings.SetShowNotifications(settings.ShowNotifications);
		systemSettings.SetUserEventsLogging(settings.UserEventsLogging);
		systemSettings.SetWebApi(settings.WebServerProtocol, settings.WebServerUrl, settings.WebServerPort);

		_settingsRepository.Update(systemSettings);

		await _settingsRepository.SaveChangesAsync(cancellationToken);

		// Refresh runs only after the save completes and is skipped if saving throws.
		_settingsProviderService.Refresh();
	}

	/// <summary>
	/// The save task is returned without awaiting it, so the caller's await sees its completion and
	/// any failure.
	/// </summary>
	private Task SaveLicenseAsync(string version, DTOs.Api.Licensing.LicenseResponse license, CancellationToken cancellationToken = default)
	{
		var systemLicense = _licenseRepository.Load();

		systemLicense.SetLicenseVersion(version);

		systemLicense.SetProductType(license.ProductType);
		systemLicense.SetLicenseType(license.LicenseType);
		systemLicense.SetExpirationDate(license.ExpirationDate);
		systemLicense.SetLicenseState(license.LicenseState);

		_licenseRepository.Update(systemLicense);

		return _licenseRepository.SaveChangesAsync(cancellationToken);
	}
}

/// <summary>
/// Holds only the state number: the server's state, or 3 after an ApiException.
/// </summary>
public class AutoRegistrationResponse
{
	public int RegistrationState { get; set; }
}
