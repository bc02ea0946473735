using System.Globalization;
using Daldavex.Player.Application.DTOs.Api.Notifications;

namespace Daldavex.Player.Application.DTOs.Notifications;

/// <summary>
/// An event reported to the server. The event id is the class name without "Notification" and the
/// parameters are the constructor values under their parameter names.
/// </summary>
public abstract class Notification
{
    private readonly Dictionary<string, string>? _parameters;

    protected Notification(Dictionary<string, string>? parameters = null)
    {
        _parameters = parameters;
    }

    public NotificationRequest BuildRequest() =>
        new(GetType().Name[..^nameof(Notification).Length], _parameters);
}

public class AppStartedNotification : Notification;

/// <summary>
/// The last activity is sent in the same format as the event dates.
/// </summary>
public class AppFinishedNotification(DateTime lastActivity) : Notification(new()
{
    [nameof(lastActivity)] = lastActivity.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture)
});

public class InternetUpNotification : Notification;

public class InternetDownNotification : Notification;

public class DownloadStartedNotification(string contentVersion)
    : Notification(new() { [nameof(contentVersion)] = contentVersion });

public class DownloadProgressNotification(
    string contentVersion,
    int actualIndex,
    int totalItems,
    int actualItemProgress,
    int globalProgress) : Notification(new()
{
    [nameof(contentVersion)] = contentVersion,
    [nameof(actualIndex)] = actualIndex.ToString(CultureInfo.InvariantCulture),
    [nameof(totalItems)] = totalItems.ToString(CultureInfo.InvariantCulture),
    [nameof(actualItemProgress)] = actualItemProgress.ToString(CultureInfo.InvariantCulture),
    [nameof(globalProgress)] = globalProgress.ToString(CultureInfo.InvariantCulture)
});

public class DownloadCompletedNotification(string contentVersion)
    : Notification(new() { [nameof(contentVersion)] = contentVersion });

public class UpgradeDownloadingNotification(string currentVersion)
    : Notification(new() { [nameof(currentVersion)] = currentVersion });

public class UpgradeInstallingNotification(string currentVersion, string newVersion)
    : Notification(new() { [nameof(currentVersion)] = currentVersion, [nameof(newVersion)] = newVersion });
