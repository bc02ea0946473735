/*
 * Synchronises settings between the device and the server when the settings version changes, and
 * only while the device is registered. If the event asks for a server update, the full settings
 * are fetched, written into the domain settings aggregate, saved, and the settings provider
 * refreshed; no upload happens in that case. Otherwise, when a local upload is required, the
 * stored settings are sent and, if the server accepts them, the stored versions are set to the
 * local version. Each save path loads the aggregate, mutates it, calls Update, then
 * SaveChangesAsync, then Refresh. API exceptions are logged and swallowed.
 */
using Daldavex.Player.Application.DTOs.Api.Settings;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;
using DomainSettings = Daldavex.Player.Domain.AggregateModels.Settings;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings;

internal class SettingsVersionChangedEventHandler(ILoggerService loggerService,
    IRegistrationService registrationService,
    ISettingsProviderService settingsProviderService,
    DomainSettings.ISettingsRepository settingsRepository,
    ISettingsService settingsService) : INotificationHandler<SettingsVersionChangedEvent>
{
    private readonly ILoggerService _loggerService = loggerService;
    private readonly IRegistrationService _registrationService = registrationService;
    private readonly ISettingsProviderService _settingsProviderService = settingsProviderService;
    private readonly DomainSettings.ISettingsRepository _settingsRepository = settingsRepository;
    private readonly ISettingsService _settingsService = settingsService;

    public async ValueTask Handle(SettingsVersionChangedEvent notification, CancellationToken cancellationToken)
    {
        // An unregistered device skips synchronisation entirely, without logging.
        if (_registrationService.IsNotRegistered)
        {
            return;
        }

        try
        {
            // Download takes precedence: when both flags are set, the return below means no upload
            // happens for this event.
            if (notification.UpdateFromServerRequired)
            {
                _loggerService.Info($"Updating local settings from {notification.LocalSettingsVersion} to {notification.RemoteSettingsVersion}");

                var settingsResponse = await _settingsService.GetSettingsAsync();

                // The version stored comes from the response, not from
                // notification.RemoteSettingsVersion.
                await SaveSettingsAsync(settingsResponse.SettingsVersion, settingsResponse.Settings, cancellationToken);

                _loggerService.Info("Local settings updated from server");

                return;
            }

            // The flag is reused: it starts as the event's request and is then overwritten by the
            // server's answer, so the version update below runs only when an upload was requested
            // and UpdateSettingsAsync returned true.
            var uploadLocalSettings = notification.UploadFromLocalRequired;

            if (uploadLocalSettings)
            {
                var updateSettingsRequest = BuildUpdateSettingsRequest();

                uploadLocalSettings = await _settingsService.UpdateSettingsAsync(updateSettingsRequest);
            }

            if (uploadLocalSettings)
            {
                _loggerService.Info($"Updating server settings from {notification.RemoteSettingsVersion} to {notification.LocalSettingsVersion}");

                await UpdateRemoteSettingsVersionAsync(notification.LocalSettingsVersion, cancellationToken);

                _loggerService.Info("Local settings uploaded to server");
            }
        }
        catch (Exceptions.Api.ApiException ex)
        {
            // Only ApiException is caught; any other failure, such as a failed save, propagates to
            // the caller. A failed API call leaves the stored versions untouched.
            _loggerService.Error("Processing settings changed event", ex);
        }
    }

    /// <summary>
    /// Overwrites each field set here with the server's values and passes the server version as
    /// both arguments of SetSettingsVersion; e.g. local 3 and remote 5 leave both stored values at
    /// 5.
    /// </summary>
    private async Task SaveSettingsAsync(int remoteSettingsVersion, SettingsResponse response, CancellationToken cancellationToken)
    {
        var settings = _settingsRepository.Load();

        settings.SetAutoLaunch(response.AutoLaunch);
        settings.SetAutoRestart(response.AutoRestart, response.AutoRestartTime);
        settings.SetAutoUpdate(response.AutoUpdate);
        settings.SetBeatTime(response.BeatTime);
        settings.SetBackgroundMedia(response.EnableBackground, response.LandscapeBackgroundMedia, response.PortraitBackgroundMedia);
        settings.SetContentEventsLogging(response.ContentEventsLogging);
        settings.SetCustomSettings(response.CustomSettings);
        settings.SetDeviceName(response.Name);
        settings.SetHardwareRotation(response.HardwareRotation, response.HardwareAngleRotation);
        settings.SetIdleTime(response.IdleTime);
        settings.SetLockSettings(response.LockSettings, response.LockPassword);
        settings.SetOverwriteResolution(response.OverwriteResolution);
        settings.SetPivot(response.PivotX, response.PivotY);
        settings.SetResolution(response.Width, response.Height);
        settings.SetSettingsVersion(remoteSettingsVersion, remoteSettingsVersion);
        settings.SetShowNotifications(response.ShowNotifications);
        settings.SetUserEventsLogging(response.UserEventsLogging);
        settings.SetWebApi(response.WebServerProtocol, response.WebServerUrl, response.WebServerPort);
        settings.SetPodEnabled(response.PodEnabled);
        settings.SetPodFrequency(response.PodFrequency);
        settings.SetPodInterval(response.PodInterval);
        settings.SetPodDays(response.PodDays);
        settings.SetPodStartDate(response.PodStartDate);
        settings.SetPodRetentionLocalDays(response.PodRetentionLocalDays);
        settings.SetPodRetentionCloudDays(response.PodRetentionCloudDays);
        // A null OperationHours in the response becomes null on the aggregate.
        settings.SetOperationHours(BuildOperationHours(response.OperationHours));

        // Refresh runs only after Update and the awaited save, so the provider is refreshed after
        // the new values are persisted.
        _settingsRepository.Update(settings);

        await _settingsRepository.SaveChangesAsync(cancellationToken);

        _settingsProviderService.Refresh();
    }

    /// <summary>
    /// Builds the upload payload from the stored aggregate, with the audience-measurement fields
    /// taken from AudienceMeasurementReport.From. The field sets differ from SaveSettingsAsync:
    /// custom settings, operation hours and the Pod fields other than PodEnabled are not sent,
    /// while ShowStartupSummary is sent but not set on download. WebHost, WebPort and WebScheme map
    /// to WebServerUrl, WebServerPort and WebServerProtocol.
    /// </summary>
    private UpdateSettingsRequest BuildUpdateSettingsRequest()
    {
        var settings = _settingsRepository.Load();

        var audienceMeasurementReport = AudienceMeasurementReport.From(settings);

        return new()
        {
            AutoLaunch = settings.AutoLaunch,
            AutoRestart = settings.AutoRestart,
            AutoRestartTime = settings.AutoRestartTime,
            AutoUpdate = settings.AutoUpdate,
            BeatTime = settings.BeatTime,
            ContentEventsLogging = settings.ContentEventsLogging,
            Name = settings.DeviceName,
            EnableBackground = settings.EnableBackground,
            HardwareAngleRotation = settings.HardwareAngleRotation,
            HardwareRotation = settings.HardwareRotation,
            Height = settings.Height,
            IdleTime = settings.IdleTime,
            LandscapeBackgroundMedia = settings.LandscapeBackgroundMedia,
            LockSettings = settings.LockSettings,
            LockPassword = settings.LockPassword,
            OverwriteResolution = settings.OverwriteResolution,
            PivotX = settings.PivotX,
            PivotY = settings.PivotY,
            PortraitBackgroundMedia = settings.PortraitBackgroundMedia,
            ShowNotifications = settings.ShowNotifications,
            ShowStartupSummary = settings.ShowStartupSummary,
            UserEventsLogging = settings.UserEventsLogging,
            WebServerUrl = settings.WebHost,
            WebServerPort = settings.WebPort,
            WebServerProtocol = settings.WebScheme,
            Width = settings.Width,
            PodEnabled = settings.PodEnabled,
            AudienceMeasurementEnabled = audienceMeasurementReport.Enabled,
            AudienceMeasurementProvider = audienceMeasurementReport.Provider,
            AudienceMeasurementVariables = audienceMeasurementReport.Variables
        };
    }

    /// <summary>
    /// Maps each day's start/stop pairs into domain Daytime values; a null day stays null rather
    /// than becoming an empty list, and a null response yields null.
    /// </summary>
    private static DomainSettings.OperationHours? BuildOperationHours(OperationHoursResponse? response)
    {
        if (response is null)
        {
            return null;
        }

        return new()
        {
            Monday = response.Monday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Tuesday = response.Tuesday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Wednesday = response.Wednesday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Thursday = response.Thursday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Friday = response.Friday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Saturday = response.Saturday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList(),
            Sunday = response.Sunday?.Select(daytime => new DomainSettings.Daytime(daytime.StartTime, daytime.StopTime)).ToList()
        };
    }

    /// <summary>
    /// After a successful upload, passes the local version as both arguments, e.g. local 7 and
    /// remote 5 become 7 and 7, then saves and refreshes in the same order as SaveSettingsAsync.
    /// </summary>
    private async Task UpdateRemoteSettingsVersionAsync(int localSettingsVersion, CancellationToken cancellationToken)
    {
        var settings = _settingsRepository.Load();

        settings.SetSettingsVersion(localSettingsVersion, localSettingsVersion);

        _settingsRepository.Update(settings);

        await _settingsRepository.SaveChangesAsync(cancellationToken);

        _settingsProviderService.Refresh();
    }
}
