/*
 * On registration, if no audio is marked as set yet and no default audio playlist exists, records
 * active audio version "0.0" in the player status and saves it.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.SeedWork;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class ValidateActiveAudioAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly IAudioPlaylistsRepository audioPlaylistsRepository;
    private readonly IStatusRepository statusRepository;

    public ValidateActiveAudioAfterRegistrationEventHandler(
        IAudioPlaylistsRepository audioPlaylistsRepository,
        IStatusRepository statusRepository)
    {
        this.audioPlaylistsRepository = audioPlaylistsRepository;
        this.statusRepository = statusRepository;
    }

    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        Status playerStatus = this.statusRepository.Load();
        // A status that already has audio set is left alone, so an existing version is never
        // overwritten here.
        if (playerStatus.IsAudioSet)
        {
            return;
        }
        if (this.audioPlaylistsRepository.Exists(playlist => playlist.Default) == false)
        {
            // Only written when no default playlist exists; with a default present the status
            // stays unchanged.
            playerStatus.SetActiveAudioVersion("0.0");

            this.statusRepository.Update(playerStatus);
            await this.statusRepository.SaveChangesAsync(cancellationToken);
        }
    }
}
