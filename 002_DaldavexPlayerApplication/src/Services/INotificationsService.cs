/*
 * Acts as the event source for downloads, alerts and initialization. Handlers call the Notify
 * methods, passing themselves as sender, and the matching On events deliver those notifications to
 * subscribers. Download start, progress and completion each have a Notify method and an event.
 * Alerts arrive with an AlertsNotification payload.
 */
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.DTOs.Notifications;

namespace Daldavex.Player.Application.Services;

public interface INotificationsService
{
    event EventHandler OnDownloadStarted;
    event EventHandler<DownloadProgressEventArgs> OnDownloadProgress;
    event EventHandler OnDownloadCompleted;
    event EventHandler<AlertsNotification> OnAlertsUpdated;
    event EventHandler OnInitializationCompleted;

    Task NotifyNetworkStateChangedEventAsync(bool isConnected);
    Task NotifyDownloadStartedEventAsync(object sender);
    Task NotifyDownloadProgressEventAsync(object sender, DownloadProgressEventArgs eventArgs);
    Task NotifyDownloadCompletedEventAsync(object sender);
    Task NotifyUpgradeDownloadingEventAsync();
    Task NotifyUpgradeInstallingEventAsync(string version);
    Task NotifyStartupNotificationsAsync();
    Task SyncNotificationsAsync();
    Task UpdateAlertsNotification();
    /// <summary>
    /// Unlike the other notifiers, this one is synchronous.
    /// </summary>
    void NotifyInitializationCompleted();
}
