/*
 * Registers Quartz one-shot jobs for scheduled playlists, scheduled audio playlists and scheduled
 * tasks. Each kind has its own job group, and each Schedule call first deletes that group's jobs,
 * so the passed list replaces the previous one. Playlists get a start job and an end job, tasks a
 * single job, and entries already past are skipped. Whichever Schedule call finds the scheduler
 * stopped starts it.
 */
using System.Threading.Tasks;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Infrastructure.Services.Jobs;
using Quartz;
using Quartz.Impl.Matchers;
using IJobDetail = Quartz.IJobDetail;
using IScheduler = Quartz.IScheduler;
using ITrigger = Quartz.ITrigger;
using JobBuilder = Quartz.JobBuilder;
using TriggerBuilder = Quartz.TriggerBuilder;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// The factory is asked for the scheduler on each call instead of holding one.
/// </summary>
internal class SchedulerService(ISchedulerFactory schedulerFactory) : Application.Services.Infrastructure.ISchedulerService
{
    #region Schedule playlist jobs
    
    /// <summary>
    /// Unschedule and the next Schedule call delete by this group name. The prefixes keep start and
    /// end keys distinct, e.g. Id 42 gives PlaylistStart:42 and PlaylistEnd:42.
    /// </summary>
    private const string PlaylistScheduleGroupName              = "PlaylistScheduleGroup";
    private const string IdentitySchedulePlaylistStartPrefix    = "PlaylistStart:";
    private const string IdentitySchedulePlaylistEndPrefix      = "PlaylistEnd:";
    /// <summary>
    /// Set to true on start jobs only, for both video and audio playlists; end jobs carry no such
    /// entry.
    /// </summary>
    private const string StartEventJobDataName                  = "IsStartEvent";
    public async Task SchedulePlaylistsAsync(
        IEnumerable<ScheduledPlaylist> scheduledPlaylists)
    {
        // Clearing first makes the call a replacement: entries missing from the list lose their
        // jobs.
        await UnschedulePlaylistsAsync();

        // Get Quartz scheduler instance
        var scheduler = await schedulerFactory.GetScheduler();

        foreach (var scheduledPlaylist in scheduledPlaylists)
        {
            // DateTime comparison uses ticks and ignores Kind, so EndDate is compared with UtcNow
            // as if it were UTC. An entry is kept while its end is still ahead, even if its start
            // has passed.
            if (scheduledPlaylist.EndDate < DateTime.UtcNow)
            {
                continue;
            }
            // Create job with the date range
            var job = JobBuilder.Create<PlaylistScheduleJob>()
                                .WithIdentity($"{IdentitySchedulePlaylistStartPrefix}{scheduledPlaylist.Id}", PlaylistScheduleGroupName)
                                .UsingJobData("PlaylistId", scheduledPlaylist.PlaylistId)
                                .UsingJobData(StartEventJobDataName, true)
                                .Build();

            // Create a trigger to execute the job at the start time
            var trigger = TriggerBuilder.Create()
                                .StartAt(new DateTimeOffset(scheduledPlaylist.StartDate))
                                .Build();
            
            // The end job uses the same job type and PlaylistId; only its key and the missing
            // IsStartEvent entry differ.
            var endJob = JobBuilder.Create<PlaylistScheduleJob>()
                                   .WithIdentity($"{IdentitySchedulePlaylistEndPrefix}{scheduledPlaylist.Id}",  PlaylistScheduleGroupName)
                                   .UsingJobData("PlaylistId", scheduledPlaylist.PlaylistId)
                                   .Build();
            // new DateTimeOffset(DateTime) takes its offset from Kind: Utc gives zero, while Local
            // or Unspecified gives the machine's local offset. No trigger identity is set, so
            // Quartz generates one.
            var endTrigger = TriggerBuilder.Create()
                                   .StartAt(new DateTimeOffset(scheduledPlaylist.EndDate))
                                   .Build();

            // Keys come from the entry's Id, so a repeated Id makes Quartz reject the second
            // ScheduleJob with an exception. That stops the loop with earlier entries already
            // scheduled.
            await scheduler.ScheduleJob(job, trigger);
            await scheduler.ScheduleJob(endJob, endTrigger);
        }

        // Start scheduler
        if (!scheduler.IsStarted)
        {
            // Starts the scheduler when it is stopped; it then stays running for later calls.
            await scheduler.Start();
        }
    }
    
    public async Task UnschedulePlaylistsAsync()
    {
        await DeleteJobs(PlaylistScheduleGroupName);
    }
    
    #endregion
    
    #region Schedule audio playlist jobs
    
    private const string AudioPlaylistScheduleGroupName              = "AudioPlaylistScheduleGroup";
    private const string IdentityScheduleAudioPlaylistStartPrefix    = "AudioPlaylistStart:";
    private const string IdentityScheduleAudioPlaylistEndPrefix      = "AudioPlaylistEnd:";
    
    public async Task ScheduleAudioPlaylistsAsync(
        IEnumerable<ScheduledAudioPlaylist> scheduledAudioPlaylists)
    {
        // Same replace-then-schedule pattern as playlists, in a separate group, so video and audio
        // schedules are replaced independently.
        await UnscheduleAudioPlaylistsAsync();

        // Get Quartz scheduler instance
        var scheduler = await schedulerFactory.GetScheduler();

        foreach (var scheduledAudioPlaylist in scheduledAudioPlaylists)
        {
            if (scheduledAudioPlaylist.EndDate < DateTime.UtcNow)
            {
                continue;
            }
            // Create job with the date range
            var job = JobBuilder.Create<AudioPlaylistScheduleJob>()
                                .WithIdentity($"{IdentityScheduleAudioPlaylistStartPrefix}{scheduledAudioPlaylist.Id}", AudioPlaylistScheduleGroupName)
                                .UsingJobData("PlaylistId", scheduledAudioPlaylist.PlaylistId)
                                .UsingJobData(StartEventJobDataName, true)
                                .Build();

            // Create a trigger to execute the job at the start time
            var trigger = TriggerBuilder.Create()
                                .StartAt(new DateTimeOffset(scheduledAudioPlaylist.StartDate))
                                .Build();
            
            var endJob = JobBuilder.Create<AudioPlaylistScheduleJob>()
                                   .WithIdentity($"{IdentityScheduleAudioPlaylistEndPrefix}{scheduledAudioPlaylist.Id}",  AudioPlaylistScheduleGroupName)
                                   .UsingJobData("PlaylistId", scheduledAudioPlaylist.PlaylistId)
                                   .Build();
            var endTrigger = TriggerBuilder.Create()
                                   .StartAt(new DateTimeOffset(scheduledAudioPlaylist.EndDate))
                                   .Build();

            await scheduler.ScheduleJob(job, trigger);
            await scheduler.ScheduleJob(endJob, endTrigger);
        }

        // Start scheduler
        if (!scheduler.IsStarted)
        {
            await scheduler.Start();
        }
    }
    
    public async Task UnscheduleAudioPlaylistsAsync()
    {
        await DeleteJobs(AudioPlaylistScheduleGroupName);
    }

    #endregion
    
    #region Schedule tasks jobs
    
    private const string TaskScheduleGroupName            = "TaskScheduleGroup";
    private const string IdentityScheduleTaskExecutionPrefix = "TaskExecution:";
    public async Task ScheduleTasksAsync(
        IEnumerable<ScheduledTask> scheduledTasks)
    {
        await UnscheduleTasksAsync();

        // Get Quartz scheduler instance
        var scheduler = await schedulerFactory.GetScheduler();

        foreach (var scheduledTask in scheduledTasks)
        {
            // Tasks whose execution time has passed are dropped. The rest get one job keyed by
            // TaskExecution: plus the Id, which is also passed as the Id job data.
            if (scheduledTask.ExecutionDate < DateTime.UtcNow)
            {
                continue;
            }
            // Create job with the date range
            var job = JobBuilder.Create<TaskScheduleJob>()
                                .WithIdentity($"{IdentityScheduleTaskExecutionPrefix}{scheduledTask.Id}", TaskScheduleGroupName)
                                .UsingJobData("Id", scheduledTask.Id)
                                .Build();


            // Create a trigger to execute the job at the start time
            var trigger = TriggerBuilder.Create()
                                        .StartAt(
                                             new DateTimeOffset(scheduledTask
                                                 .ExecutionDate))
                                        .Build();

            await scheduler.ScheduleJob(job, trigger);
        }

        // Start scheduler
        if (!scheduler.IsStarted)
        {
            await scheduler.Start();
        }
    }

    public async Task UnscheduleTasksAsync()
    {
        await DeleteJobs(TaskScheduleGroupName);
    }
    #endregion

    private async Task DeleteJobs(string scheduleGroupName)
    {
        // Deleting a Quartz job also removes its triggers; an empty group gives no keys and
        // nothing is deleted.
        var scheduler = await schedulerFactory.GetScheduler();
        // Get all job keys in the schedule group
        var jobGroup = await scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals(scheduleGroupName));

        // Delete jobs
        await scheduler.DeleteJobs(jobGroup);
    }
}
