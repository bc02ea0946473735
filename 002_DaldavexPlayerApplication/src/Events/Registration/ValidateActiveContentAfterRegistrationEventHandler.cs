/*
 * On registration, when the status has no content set and there is no default playlist, stores
 * active content version "0.0" and saves the status.
 */
using Mediator;

using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Application.Events.Registration;

internal class ValidateActiveContentAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IPlaylistsRepository playlistsRepository;
    private readonly IStatusRepository statusRepository;

    public ValidateActiveContentAfterRegistrationEventHandler(IPlaylistsRepository playlistsRepository, IStatusRepository statusRepository)
    {
        this.playlistsRepository = playlistsRepository;
        this.statusRepository = statusRepository;
    }

    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        Status playerStatus = this.statusRepository.Load();
        // Content that is already set returns early, so this handler only fills an empty status.
        if (playerStatus.IsContentSet)
        {
            return;
        }
        // An existing default playlist also leaves the status untouched; only when neither is
        // present does it get version 0.0.
        if (this.playlistsRepository.Exists(playlist => playlist.Default) == false)
        {
            playerStatus.SetActiveContentVersion("0.0");

            this.statusRepository.Update(playerStatus);
            await this.statusRepository.SaveChangesAsync(cancellationToken);
        }
    }
}
