/*
 * Recreates the file-storage folder structure whenever the storage location setting changes; the
 * event's data is not read, and the handler completes synchronously after CreateFolderStructure
 * returns.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings;

internal class StorageLocationSettingChangedEventHandler(IFileStorageService fileStorageService) : INotificationHandler<StorageLocationSettingChangedEvent>
{
    private readonly IFileStorageService _fileStorageService = fileStorageService;

    public ValueTask Handle(StorageLocationSettingChangedEvent notification, CancellationToken cancellationToken)
    {
        _fileStorageService.CreateFolderStructure();

        return ValueTask.CompletedTask;
    }
}
