/*
 * Rebuilds the locally stored content schedule when the scheduled-content version changes. Handle
 * clears the stored scheduled playlists and fetches 30 days of schedules from the content service.
 * An empty result makes it play the default playlist, or raise an empty-playlist event, and then
 * unschedule all playlists. Otherwise it falls back only when no schedule is active now, then
 * stores, saves and schedules the list sorted by start date. An API failure restores the status's
 * scheduled content version; other failures are only logged.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class ProcessScheduledContentEventHandler : INotificationHandler<ScheduledContentVersionChangedEvent>
{
    private readonly IContentService _contentService;
    private readonly IScheduledPlaylistsRepository _scheduledPlaylistsRepository;
    private readonly ILoggerService _loggerService;
    private readonly ISchedulerService _schedulerService;
    private readonly IPlaybackService _playbackService;
    private readonly IPlaylistsRepository _playlistsRepository;
    private readonly IValidateMultimediaService _validateMultimediaService;
    private readonly IStatusRepository _statusRepository;

    public ProcessScheduledContentEventHandler(
        IContentService contentService,
        IScheduledPlaylistsRepository scheduledPlaylistsRepository,
        ILoggerService loggerService,
        ISchedulerService schedulerService,
        IPlaybackService playbackService,
        IPlaylistsRepository playlistsRepository,
        IValidateMultimediaService validateMultimediaService,
        IStatusRepository statusRepository)
    {
        _contentService = contentService;
        _scheduledPlaylistsRepository = scheduledPlaylistsRepository;
        _loggerService = loggerService;
        _schedulerService = schedulerService;
        _playbackService = playbackService;
        _playlistsRepository = playlistsRepository;
        _validateMultimediaService = validateMultimediaService;
        _statusRepository = statusRepository;
    }

    public async ValueTask Handle(ScheduledContentVersionChangedEvent notification,
        CancellationToken cancellationToken)
    {
        try
        {
            // The stored set is replaced rather than merged. The save further down is the only one
            // here, and the empty-schedule path returns before it.
            _scheduledPlaylistsRepository.RemoveAll();

            // The window runs from the current UTC time to 30 days later, in the same clock
            // HasScheduledPlaylistToPlay uses.
            var response = await _contentService.GetDailySchedulesAsync(DateTime.UtcNow,
                DateTime.UtcNow.AddDays(30));

            // With no schedules at all, playback falls back and the scheduler's playlists are
            // cleared.
            if (!response.ScheduledPlaylists.Any())
            {
                await PlayDefaultContentOrStopPlayback();
                await _schedulerService.UnschedulePlaylistsAsync();

                return;
            }

            // Schedules exist but none covers the current moment, so the default content plays
            // until the first scheduled one starts.
            if (!HasScheduledPlaylistToPlay(response))
            {
                await PlayDefaultContentOrStopPlayback();
            }

            // Ordering by StartDate keeps the stored rows and the scheduler's input chronological.
            var schedules = response.ScheduledPlaylists
                .Select(schedule => new ScheduledPlaylist(schedule.PlaylistId, schedule.StartDate,
                    schedule.EndDate, schedule.Version)).OrderBy(schedule => schedule.StartDate)
                .ToList();

            schedules.ForEach(schedule => { _scheduledPlaylistsRepository.Create(schedule); });
            
            // Persisted before the scheduler is called, so scheduling works from saved entities.
            await _scheduledPlaylistsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

            await _schedulerService.SchedulePlaylistsAsync(schedules);

            _loggerService.Debug($"Scheduled playlists processed: {string.Join(", ", schedules.Select(schedule => schedule.PlaylistId))}");
        }
        catch (ApiException e)
        {
            // The status carried by the event has its scheduled content version restored and is
            // handed to the repository. The logged version is the restored value.
            notification.Status.RestoreScheduledContentVersion();
            _statusRepository.Update(notification.Status);

            _loggerService.Error("Getting scheduled playlist request. Restored to version: " +
                                 notification.Status.ScheduledContentVersion, e);
        }
        catch (Exception e)
        {
            // Non-API failures keep the current status version and are only logged.
            _loggerService.Error("Processing scheduled playlist request", e);
        }
    }

    /// <summary>
    /// Active means StartDate &lt;= now &lt; EndDate: a schedule from 08:00 to 09:00 is active at
    /// 08:00 but not at 09:00.
    /// </summary>
    private static bool HasScheduledPlaylistToPlay(DailyScheduleResponse response)
    {
        DateTime currentDate = DateTime.UtcNow;

        return response.ScheduledPlaylists.Any(scheduledPlaylist =>
            currentDate >= scheduledPlaylist.StartDate && currentDate < scheduledPlaylist.EndDate);
    }

    /// <summary>
    /// Uses the playlist flagged Default. Its multimedia is validated before the change event is
    /// raised, so a validation exception stops the fallback and goes to Handle's catch blocks.
    /// Without a default, an empty-playlist event is raised.
    /// </summary>
    private async Task PlayDefaultContentOrStopPlayback()
    {
        var defaultPlaylist = _playlistsRepository.GetSingle(playlist => playlist.Default);

        if (defaultPlaylist is not null)
        {
            await _validateMultimediaService.ValidateAsync(defaultPlaylist.Multimedia);

            _playbackService.RaisePlaylistChangedEvent(this, defaultPlaylist);
        }
        else
        {
            _playbackService.RaiseEmptyPlaylistChangedEvent(this);
        }
    }
}
