/*
 * Rebuilds the locally stored audio schedule when the scheduled-audio version changes. Handle
 * clears the stored scheduled audio playlists and fetches the next 30 days of schedules from the
 * audio content service. If nothing comes back, it falls back to the default audio playlist or
 * stops playback, then unschedules audio playlists. Otherwise it falls back only when no schedule
 * covers the current moment, stores the schedules sorted by start date, saves them and hands the
 * same list to the scheduler. An API failure restores the status's scheduled audio version; any
 * other failure is only logged.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class ProcessScheduledAudioEventHandler : INotificationHandler<ScheduledAudioVersionChangedEvent>
{
    private readonly IAudioContentService _audioContentService;
    private readonly IScheduledAudioPlaylistsRepository _scheduledAudioPlaylistsRepository;
    private readonly ILoggerService _loggerService;
    private readonly ISchedulerService _schedulerService;
    private readonly IAudioPlaybackService _playbackService;
    private readonly IAudioPlaylistsRepository _playlistsRepository;
    private readonly IValidateMultimediaService _validateMultimediaService;
    private readonly IStatusRepository _statusRepository;

    public ProcessScheduledAudioEventHandler(
        IAudioContentService audioContentService,
        IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository,
        ILoggerService loggerService,
        ISchedulerService schedulerService,
        IAudioPlaybackService audioPlaybackService,
        IAudioPlaylistsRepository audioPlaylistsRepository,
        IValidateMultimediaService validateMultimediaService,
        IStatusRepository statusRepository)
    {
        _audioContentService = audioContentService;
        _scheduledAudioPlaylistsRepository = scheduledAudioPlaylistsRepository;
        _loggerService = loggerService;
        _schedulerService = schedulerService;
        _playbackService = audioPlaybackService;
        _playlistsRepository = audioPlaylistsRepository;
        _validateMultimediaService = validateMultimediaService;
        _statusRepository = statusRepository;
    }

    public async ValueTask Handle(ScheduledAudioVersionChangedEvent notification,
        CancellationToken cancellationToken)
    {
        try
        {
            // The stored set is replaced rather than merged. The only save call in this method is
            // SaveEntitiesAsync further down, and the empty-schedule path returns before reaching
            // it.
            _scheduledAudioPlaylistsRepository.RemoveAll();

            // The window runs from now to 30 days ahead in UTC, the same clock
            // HasScheduledAudioPlaylistToPlay compares against.
            var response = await _audioContentService.GetDailySchedulesAsync(DateTime.UtcNow,
                DateTime.UtcNow.AddDays(30));

            // A null list is treated the same as an empty one: playback falls back and the
            // scheduler's audio playlists are cleared.
            if (response.ScheduledPlaylists == null || !response.ScheduledPlaylists.Any())
            {
                await PlayDefaultAudioPlaylistOrStopPlayback();
                await _schedulerService.UnscheduleAudioPlaylistsAsync();

                return;
            }

            // Schedules exist but none is active now, so the default playlist fills the gap while
            // the future schedules are still stored and scheduled below.
            if (!HasScheduledAudioPlaylistToPlay(response))
            {
                await PlayDefaultAudioPlaylistOrStopPlayback();
            }

            // Sorting by StartDate puts both the stored rows and the list given to the scheduler
            // in chronological order.
            var schedules = response.ScheduledPlaylists
                .Select(schedule => new ScheduledAudioPlaylist(schedule.PlaylistId, schedule.StartDate,
                    schedule.EndDate, schedule.Version)).OrderBy(schedule => schedule.StartDate).ToList();

            schedules.ForEach(schedule => { _scheduledAudioPlaylistsRepository.Create(schedule); });

            // Saved before scheduling, so the scheduler receives schedules that have already gone
            // through the unit of work.
            await _scheduledAudioPlaylistsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

            await _schedulerService.ScheduleAudioPlaylistsAsync(schedules);

            _loggerService.Debug($"Scheduled audio playlists processed: {string.Join(", ", schedules.Select(schedule => schedule.PlaylistId))}");
        }
        catch (ApiException e)
        {
            // ApiException is caught before the general Exception. The status carried by the event
            // has its scheduled audio version restored and is passed to the repository, and the
            // message logs the version after restoring.
            notification.Status.RestoreScheduledAudioVersion();
            _statusRepository.Update(notification.Status);

            _loggerService.Error("Getting scheduled audio playlist request. Restored to version: " +
                                 notification.Status.ScheduledAudioVersion, e);
        }
        catch (Exception e)
        {
            // Other failures leave the status version as it was and are only logged.
            _loggerService.Error("Processing scheduled audio playlist request", e);
        }
    }

    /// <summary>
    /// Looks up the playlist flagged Default. If there is none, playback is stopped instead. The
    /// default's multimedia is validated before the change event is raised, so a validation
    /// exception abandons the fallback and reaches Handle's catch blocks.
    /// </summary>
    private async Task PlayDefaultAudioPlaylistOrStopPlayback()
    {
        var defaultAudioPlaylist = _playlistsRepository.GetSingle(playlist => playlist.Default);

        if (defaultAudioPlaylist is not null)
        {
            await _validateMultimediaService.ValidateAsync(defaultAudioPlaylist.Multimedia);

            _playbackService.RaiseAudioPlaylistChangedEvent(this, defaultAudioPlaylist);
        }
        else
        {
            _playbackService.RaiseStopPlaybackExecutedEvent(this);
        }
    }

    /// <summary>
    /// A schedule is active when StartDate &lt;= now &lt; EndDate, a half-open range: one running
    /// 10:00 to 12:00 counts at 10:00 and 11:59 but not at 12:00. A null list yields false.
    /// </summary>
    private static bool HasScheduledAudioPlaylistToPlay(DailyScheduleAudioResponse response)
    {
        DateTime currentDate = DateTime.UtcNow;

        return response.ScheduledPlaylists != null && response.ScheduledPlaylists.Any(
            scheduledAudioPlaylist =>
                currentDate >= scheduledAudioPlaylist.StartDate && currentDate < scheduledAudioPlaylist.EndDate);
    }
}
