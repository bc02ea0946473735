/*
 * Loads the scheduled audio playlists that are valid at the current UTC time and hands them to the
 * scheduler service after registration. Only the filtered set is passed, so schedules that are not
 * valid then are not scheduled here.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class ProcessScheduledAudioAfterRegistrationEventHandler(
    IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository,
    ISchedulerService schedulerService) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        var scheduledAudioPlaylistsSpecification = new ValidScheduledAudioPlaylistSpecification(DateTime.UtcNow);
        var scheduledAudioPlaylists = scheduledAudioPlaylistsRepository.List(scheduledAudioPlaylistsSpecification);

        await schedulerService.ScheduleAudioPlaylistsAsync(scheduledAudioPlaylists);
    }
}
