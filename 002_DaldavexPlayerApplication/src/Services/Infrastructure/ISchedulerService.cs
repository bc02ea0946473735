/*
 * Schedules or clears three kinds of timed items: visual playlists, audio playlists and tasks.
 * Each Schedule method takes domain schedules and has a matching Unschedule call.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ISchedulerService
{
    Task SchedulePlaylistsAsync(IEnumerable<ScheduledPlaylist> scheduledPlaylists);
    Task UnschedulePlaylistsAsync();
    Task ScheduleAudioPlaylistsAsync(IEnumerable<ScheduledAudioPlaylist> scheduledAudioPlaylists);
    Task UnscheduleAudioPlaylistsAsync();
    Task ScheduleTasksAsync(IEnumerable<ScheduledTask> scheduledTasks);
    Task UnscheduleTasksAsync();
}
