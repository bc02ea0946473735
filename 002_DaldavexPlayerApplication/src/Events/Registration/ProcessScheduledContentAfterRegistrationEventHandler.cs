/*
 * Loads the scheduled content playlists that are valid at the current UTC time and hands them to
 * the scheduler service after registration. Only the filtered set is passed, so schedules that are
 * not valid then are not scheduled here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class ProcessScheduledContentAfterRegistrationEventHandler(
    IScheduledPlaylistsRepository scheduledPlaylistsRepository,
    ISchedulerService schedulerService) : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        var scheduledPlaylistsSpecification = new ValidScheduledPlaylistSpecification(DateTime.UtcNow);
        var scheduledPlaylists = scheduledPlaylistsRepository.List(scheduledPlaylistsSpecification);

        await schedulerService.SchedulePlaylistsAsync(scheduledPlaylists);
    }
}
