/*
 * Runs the upgrade and migration steps when the application version changes, using settings and
 * status that are loaded once in the constructor and then changed by each step. Handle treats the
 * version in From as a cursor that moves forward: an empty From runs the first-run configuration
 * and becomes "2.0.0", and "2.0.0" runs the 2.0.0 to 2.0.1 step and becomes "2.0.1". The settings
 * report runs only when the run was not a first run. The restrictions report comes last. The 2.0.0
 * step and both reports do nothing unless DeviceKey and DevicePassword are both set.
 */
using System;
using Daldavex.Player.Application.DTOs.Api.Restrictions;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class ApplicationVersionChangedEventHandler : INotificationHandler<ApplicationVersionChangedEvent>
    {
        private readonly ILoggerService _loggerService;
        private readonly IPlaylistsRepository _playlistsRepository;
        private readonly IRestrictionsService _restrictionsService;
        private readonly ISettingsRepository _settingsRepository;
        private readonly IStatusRepository _statusRepository;
        private readonly ISystemService _systemService;

        /// <summary>
        /// Shared by every step of one Handle call, so a change made by an earlier step, such as a
        /// settings version bump, is what later steps see and save.
        /// </summary>
        private readonly SettingsCollection _settingsCollection;
        private readonly Domain.AggregateModels.Status.Status _status;

        public ApplicationVersionChangedEventHandler(ILoggerService loggerService,
            IPlaylistsRepository playlistsRepository, IRestrictionsService restrictionsService,
            ISettingsRepository settingsRepository, IStatusRepository statusRepository,
            ISystemService systemService)
        {
            _loggerService = loggerService;
            _playlistsRepository = playlistsRepository;
            _restrictionsService = restrictionsService;
            _settingsRepository = settingsRepository;
            _statusRepository = statusRepository;
            _systemService = systemService;

            _settingsCollection = _settingsRepository.Load();
            _status = _statusRepository.Load();
        }

        public async ValueTask Handle(ApplicationVersionChangedEvent notification,
            CancellationToken cancellationToken)
        {
            // A first run falls through into the 2.0.0 step because From is rewritten to "2.0.0",
            // so a fresh install also gets the content version and playlist reset when credentials
            // exist.
            var isInitialConfiguration = notification.From == string.Empty;
            if (isInitialConfiguration)
            {
                await ApplyInitialConfiguration(cancellationToken);
                notification.From = "2.0.0";
            }

            // Any From value other than "2.0.0" at this point skips the step, so an install
            // already at 2.0.1 or later only gets the reports.
            if (notification.From == "2.0.0")
            {
                await Upgrade200To201Async(cancellationToken);
                notification.From = "2.0.1";
            }

            // The non-1.X first-run branch already bumps the settings version itself, so this
            // report is kept for upgrades of an existing install.
            if (!isInitialConfiguration)
            {
                await ReportSettingsAsync(cancellationToken);
            }

            await ReportRestrictionsAsync();
        }

        private async Task ApplyInitialConfiguration(CancellationToken cancellationToken)
        {
            // Production, 1.X version.
            if (_settingsCollection is
                {
                    WebHost: not null, WebScheme: "https", WebPort: 443
                } && _settingsCollection.WebHost.Contains("api."))
            {
                var endpointHost = _settingsCollection.WebHost;
                _settingsCollection.SetWebApi("https", "screens-api.example", 443);
                _settingsCollection.RestoreApplicationVersion();

                _loggerService.Info($"Upgrading from 1.X version > Web host updated. {endpointHost} -> {_settingsCollection.WebHost}");
                _loggerService.Info("---- Restarting application to apply changes ----");

                _settingsRepository.Update(_settingsCollection);
                await _settingsRepository.SaveChangesAsync(cancellationToken);

                // The restart is requested only after SaveChangesAsync has completed, so the
                // endpoint stored before the restart is the new one.
                _systemService.RestartApplication();
            }
            else
            {
                _settingsCollection.UpgradeSettingsVersion();
                _settingsCollection.ResetAutoLaunch();
                _settingsCollection.ResetAutoRestart();

                _loggerService.Info("Upgrading > Scheduled tasks recreated.");

                _settingsRepository.Update(_settingsCollection);
                await _settingsRepository.SaveChangesAsync(cancellationToken);
            }
        }

        private async Task Upgrade200To201Async(CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(_settingsCollection.DeviceKey) ||
                string.IsNullOrEmpty(_settingsCollection.DevicePassword))
            {
                return;
            }

            // Resetting the active content version to "0.0" and removing all playlists is tied by
            // the log line to content durations moving from seconds to milliseconds.
            _status.SetActiveContentVersion("0.0");
            _statusRepository.Update(_status);
            await _statusRepository.SaveChangesAsync(cancellationToken);

            _playlistsRepository.RemoveAll();
            _playlistsRepository.UnitOfWork.SaveChanges();

            _loggerService.Info("Upgrading from 2.0.0 version > Restarting content duration from seconds to milliseconds.");
        }

        private async Task ReportSettingsAsync(CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(_settingsCollection.DeviceKey) ||
                string.IsNullOrEmpty(_settingsCollection.DevicePassword))
            {
                return;
            }

            // The settings version is bumped and saved so that the current values get reported, as
            // the log line states.
            _settingsCollection.UpgradeSettingsVersion();
            _settingsRepository.Update(_settingsCollection);
            await _settingsRepository.SaveChangesAsync(cancellationToken);

            _loggerService.Info("Upgrading > Settings version upgraded to report new values.");
        }

        private async Task ReportRestrictionsAsync()
        {
            if (string.IsNullOrEmpty(_settingsCollection.DeviceKey) ||
                string.IsNullOrEmpty(_settingsCollection.DevicePassword))
            {
                return;
            }

            // Only ApiException is caught and logged as a warning, so an API failure does not fail
            // the version-change handling. Any other exception propagates out of Handle.
            try
            {
                await _restrictionsService.UpdateRestrictionsAsync(RestrictionsBuilder.Build());
                _loggerService.Info("Updating player restrictions");
            }
            catch (ApiException e)
            {
                _loggerService.Warn("Updating player restrictions", e);
            }
        }
    }
}
