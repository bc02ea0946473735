/*
 * Compares the two versions to pick a direction: local 3 and remote 5 require an update from the
 * server. Equal versions leave both flags false.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class SettingsVersionChangedEvent (int localSettingsVersion, int remoteSettingsVersion) : INotification
{
    public int LocalSettingsVersion { get; } = localSettingsVersion;
    public int RemoteSettingsVersion { get; } = remoteSettingsVersion;
    public bool UpdateFromServerRequired => RemoteSettingsVersion > LocalSettingsVersion;
    public bool UploadFromLocalRequired => LocalSettingsVersion > RemoteSettingsVersion;
}
