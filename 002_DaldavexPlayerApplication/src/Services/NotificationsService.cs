/*
 * Reports player events in two directions: it raises local events for the UI when notifications
 * are enabled in settings, and it sends notification records to a remote API. Some notifications
 * cannot be delivered while offline (internet down, startup). These are stored in the
 * notifications repository, and SyncNotificationsAsync later sends them in batches and deletes
 * each batch once sent. The service keeps shared state in one alerts object, which is changed and
 * passed to OnAlertsUpdated handlers, and in a timestamp that throttles progress notifications.
 * ApiException failures are logged and swallowed, so callers' tasks complete normally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.DTOs.Notifications;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain;
using Daldavex.Player.Domain.AggregateModels.Notifications;
using Daldavex.Player.Domain.AggregateModels.Notifications.Specifications;
using Daldavex.Player.Domain.AggregateModels.Status;
using Notification = Daldavex.Player.Application.DTOs.Notifications.Notification;

namespace Daldavex.Player.Application.Services
{
    public class NotificationsService : INotificationsService
    {
        /// <summary>
        /// One instance is reused for every OnAlertsUpdated call, so all handlers receive the same
        /// object and see its later changes.
        /// </summary>
        private readonly AlertsNotification _currentAlerts;
        private readonly IFileStorageService _fileStorageService;
        private readonly ILoggerService _loggerService;
        private readonly INetworkService _networkService;
        private readonly INotificationsRepository _notificationsRepository;
        private readonly Infrastructure.Api.INotificationsService _notificationsServiceApi;
        private readonly IRegistrationService _registrationService;
        private readonly ISettingsProviderService _settingsProviderService;
        private readonly IStatusRepository _statusRepository;
        private readonly ISystemService _systemService;
        private DateTime _lastDownloadProgressNotifications;

        public NotificationsService(
            IFileStorageService fileStorageService,
            ILoggerService loggerService,
            INetworkService networkService,
            INotificationsRepository notificationsRepository,
            Infrastructure.Api.INotificationsService notificationsService,
            IRegistrationService registrationService,
            ISettingsProviderService settingsProviderService,
            IStatusRepository statusRepository,
            ISystemService systemService)
        {
            _fileStorageService = fileStorageService;
            _loggerService = loggerService;
            _networkService = networkService;
            _notificationsRepository = notificationsRepository;
            _notificationsServiceApi = notificationsService;
            _registrationService = registrationService;
            _settingsProviderService = settingsProviderService;
            _statusRepository = statusRepository;
            _systemService = systemService;
            _currentAlerts = new AlertsNotification();
            // Starting five seconds in the past lets the first progress event pass the throttle at
            // once.
            _lastDownloadProgressNotifications = DateTime.UtcNow.AddSeconds(-5);
        }

        public event EventHandler? OnDownloadStarted;

        public event EventHandler<DownloadProgressEventArgs>? OnDownloadProgress;

        public event EventHandler? OnDownloadCompleted;

        public event EventHandler<AlertsNotification>? OnAlertsUpdated;

        public event EventHandler? OnInitializationCompleted;

        public async Task NotifyNetworkStateChangedEventAsync(bool isConnected)
        {
            // The flag is updated even for unregistered players, but it is only published and
            // reported once the player is registered.
            _currentAlerts.InternetActivityAlert = !isConnected;
            if (_registrationService.IsRegistered)
            {
                if (_settingsProviderService.Settings.ShowNotifications)
                {
                    OnAlertsUpdated?.Invoke(this, _currentAlerts);
                }

                if (isConnected)
                {
                    await SendNotificationAsync(new InternetUpNotification());
                }
                else
                {
                    // An internet-down event cannot be sent while disconnected, so it is stored
                    // and delivered later by SyncNotificationsAsync.
                    SaveNotifications(new List<Notification> { new InternetDownNotification() });
                }
            }
        }

        public Task NotifyDownloadStartedEventAsync(object sender)
        {
            if (_settingsProviderService.Settings.ShowNotifications)
            {
                OnDownloadStarted?.Invoke(sender, EventArgs.Empty);
            }

            // The local event fires regardless of connectivity. The remote notification is skipped
            // while offline and is not stored.
            if (!_networkService.IsConnected)
            {
                return Task.CompletedTask;
            }

            DownloadStartedNotification notification = new DownloadStartedNotification(
                _statusRepository.Load().ActiveContentVersion);
            return SendNotificationAsync(notification);
        }

        public Task NotifyDownloadProgressEventAsync(
            object sender,
            DownloadProgressEventArgs eventArgs)
        {
            if (_settingsProviderService.Settings.ShowNotifications)
            {
                OnDownloadProgress?.Invoke(sender, eventArgs);
            }

            if (!_networkService.IsConnected)
            {
                return Task.CompletedTask;
            }

            // Allows at most one remote progress notification per five seconds. After a send at
            // t=0s, events at 1s to 4s are dropped without being stored, and an event at 5s is
            // sent.
            if ((DateTime.UtcNow - _lastDownloadProgressNotifications).TotalSeconds < 5)
            {
                return Task.CompletedTask;
            }

            // The timestamp is updated before sending, so it advances even if the send then fails.
            _lastDownloadProgressNotifications = DateTime.UtcNow;

            DownloadProgressNotification notification = new DownloadProgressNotification(
                _statusRepository.Load().ActiveContentVersion,
                eventArgs.ActualIndex,
                eventArgs.TotalItems,
                eventArgs.ActualItemProgress,
                eventArgs.GlobalProgress);
            return SendNotificationAsync(notification);
        }

        public Task NotifyDownloadCompletedEventAsync(object sender)
        {
            if (_settingsProviderService.Settings.ShowNotifications)
            {
                OnDownloadCompleted?.Invoke(sender, EventArgs.Empty);
            }

            if (!_networkService.IsConnected)
            {
                return Task.CompletedTask;
            }

            DownloadCompletedNotification notification = new DownloadCompletedNotification(
                _statusRepository.Load().ActiveContentVersion);
            return SendNotificationAsync(notification);
        }

        public Task NotifyUpgradeDownloadingEventAsync()
        {
            // Versions are sent as "Platform|VersionCode". The installing notification carries
            // both the running version and the target version.
            UpgradeDownloadingNotification notification = new UpgradeDownloadingNotification(
                $"{_systemService.Platform}|{_systemService.VersionCode}");
            return SendNotificationAsync(notification);
        }

        public Task NotifyUpgradeInstallingEventAsync(string version)
        {
            UpgradeInstallingNotification notification = new UpgradeInstallingNotification(
                $"{_systemService.Platform}|{_systemService.VersionCode}",
                $"{_systemService.Platform}|{version}");
            return SendNotificationAsync(notification);
        }

        public async Task NotifyStartupNotificationsAsync()
        {
            Status status = _statusRepository.Load();

            List<Notification> notifications = new List<Notification>();

            // An app-finished notification is added only when LastActivity parses exactly in this
            // pattern. It goes before app-started, so the two are sent in that order.
            if (!string.IsNullOrEmpty(status.LastActivity) &&
                DateTime.TryParseExact(
                    status.LastActivity,
                    "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime lastActivityDate))
            {
                notifications.Add(new AppFinishedNotification(lastActivityDate));
            }

            notifications.Add(new AppStartedNotification());

            // Unregistered players neither send nor store startup notifications.
            if (_registrationService.IsRegistered)
            {
                if (_networkService.IsConnected)
                {
                    await SendNotificationsAsync(notifications);
                }
                else
                {
                    // When offline, the notifications are kept for SyncNotificationsAsync. When
                    // online and the send fails, they are only logged.
                    SaveNotifications(notifications);
                }
            }
        }

        public async Task SyncNotificationsAsync()
        {
            if (!_networkService.IsConnected)
            {
                return;
            }

            if (!_registrationService.IsRegistered)
            {
                return;
            }

            // Page 1 is requested every time. Each batch is deleted after it is sent, so page 1
            // always holds the next pending items. With 250 stored, the loop sends batches of 100,
            // 100 and 50.
            NotificationSpecification specification = new NotificationSpecification
            {
                PageNumber = 1,
                PageSize = 100
            };

            try
            {
                while (_notificationsRepository.Count() > 0)
                {
                    List<Domain.AggregateModels.Notifications.Notification> pendingNotifications =
                        _notificationsRepository.List(specification).ToList();

                    var notificationsToSend = pendingNotifications.Select(notification =>
                        new DTOs.Api.Notifications.NotificationRequest(
                            notification.Id.ToString(),
                            notification.EventId,
                            notification.EventDate,
                            notification.EventParams));

                    // If this throws ApiException, the loop ends in the catch and the current
                    // batch stays stored for the next sync.
                    await _notificationsServiceApi.SendNotificationsAsync(notificationsToSend);

                    // Items are deleted only after a successful send, and the changes are saved
                    // once per batch.
                    pendingNotifications.ForEach(notification =>
                    {
                        _notificationsRepository.Remove(notification.Id);
                    });

                    _notificationsRepository.UnitOfWork.SaveChanges();
                }
            }
            catch (ApiException exception)
            {
                _loggerService.Error("Sending notifications", exception);
            }
        }

    public Task UpdateAlertsNotification()
    {
        // All three alert flags are reloaded from stored status and the storage service. This
        // overwrites the internet flag set by NotifyNetworkStateChangedEventAsync. The work is
        // synchronous and returns a completed task.
        if (!_settingsProviderService.Settings.ShowNotifications ||
            !_registrationService.IsRegistered)
        {
            return Task.CompletedTask;
        }

        Status status = _statusRepository.Load();
        _currentAlerts.ServerActivityAlert = status.ServerActivityAlert;
        _currentAlerts.InternetActivityAlert = status.InternetActivityAlert;
        _currentAlerts.StorageAlert = _fileStorageService.MinimumAvailableStorageAlert;
        OnAlertsUpdated?.Invoke(this, _currentAlerts);

        return Task.CompletedTask;
    }

        public void NotifyInitializationCompleted()
        {
            // Handlers are only told about initialization for registered players.
            if (_registrationService.IsNotRegistered)
            {
                return;
            }

            OnInitializationCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sends one notification as a one-item batch. Only ApiException is caught; any other
        /// exception reaches the caller.
        /// </summary>
        private async Task SendNotificationAsync(Notification notification)
        {
            try
            {
                await _notificationsServiceApi.SendNotificationsAsync(
                    new List<DTOs.Api.Notifications.NotificationRequest>
                    {
                        notification.BuildRequest()
                    });
            }
            catch (ApiException apiException)
            {
                _loggerService.Error("Sending notifications", apiException);
            }
        }

        /// <summary>
        /// Sends all given notifications in a single API call. On ApiException none are stored.
        /// </summary>
        private async Task SendNotificationsAsync(List<Notification> notifications)
        {
            try
            {
                await _notificationsServiceApi.SendNotificationsAsync(
                    notifications.Select(notification => notification.BuildRequest()));
            }
            catch (ApiException apiException)
            {
                _loggerService.Error("Sending notifications", apiException);
            }
        }

        /// <summary>
        /// Reuses BuildRequest so stored notifications keep the same event id, date and parameters
        /// as sent ones. One domain entity is created per notification, with a single SaveChanges
        /// at the end.
        /// </summary>
        private void SaveNotifications(List<Notification> notifications)
        {
            foreach (Notification notification in notifications)
            {
                DTOs.Api.Notifications.NotificationRequest notificationApiRequest = notification.BuildRequest();

                Domain.AggregateModels.Notifications.Notification domainNotification =
                    new Domain.AggregateModels.Notifications.Notification(
                        notificationApiRequest.EventId,
                        notificationApiRequest.EventDate);

                domainNotification.SetParameters(notificationApiRequest.EventParams);

                _notificationsRepository.Create(domainNotification);
            }

            _notificationsRepository.UnitOfWork.SaveChanges();
        }
    }
}
