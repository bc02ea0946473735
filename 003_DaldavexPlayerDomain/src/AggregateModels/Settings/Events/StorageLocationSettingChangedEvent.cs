/*
 * Notification carrying the new storage location string.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class StorageLocationSettingChangedEvent (string storageLocation) : INotification
{
    public string StorageLocation { get; } = storageLocation;
}
