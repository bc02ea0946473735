/*
 * Reacts to a finished media download in two steps. First it announces completion through the
 * notifications service. Then it checks whether the downloaded media or web apps belong to the
 * visual or audio playlist in effect right now. The current playlist is the one a schedule
 * specification matches for the present UTC time, or else the playlist flagged Default. A changed
 * event is raised only when a downloaded id appears in that playlist. The visual and audio checks
 * run independently, so one download can refresh both players.
 */
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;

namespace Daldavex.Player.Application.Commands.Media;

public class NotifyMediaDownloadCompletedCommandHandler : IRequestHandler<NotifyMediaDownloadCompletedCommand>
{
    private readonly IPlaylistsRepository playlistsRepository;
    private readonly IAudioPlaylistsRepository audioPlaylistsRepository;
    private readonly IAudioPlaybackService audioPlaybackService;
    private readonly INotificationsService notificationsService;
    private readonly IPlaybackService playbackService;
    private readonly IScheduledPlaylistsRepository scheduledPlaylistsRepository;
    private readonly IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository;

    public NotifyMediaDownloadCompletedCommandHandler(IPlaylistsRepository playlistsRepository, IAudioPlaylistsRepository audioPlaylistsRepository, IAudioPlaybackService audioPlaybackService, INotificationsService notificationsService, IPlaybackService playbackService, IScheduledPlaylistsRepository scheduledPlaylistsRepository, IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository)
    {
        this.playlistsRepository = playlistsRepository;
        this.audioPlaylistsRepository = audioPlaylistsRepository;
        this.audioPlaybackService = audioPlaybackService;
        this.notificationsService = notificationsService;
        this.playbackService = playbackService;
        this.scheduledPlaylistsRepository = scheduledPlaylistsRepository;
        this.scheduledAudioPlaylistsRepository = scheduledAudioPlaylistsRepository;
    }

    public async ValueTask<Unit> Handle(NotifyMediaDownloadCompletedCommand request, CancellationToken cancellationToken)
    {
        // Completion is announced before the playlist checks, so listeners hear about it even when
        // neither playlist holds any downloaded item.
        await notificationsService.NotifyDownloadCompletedEventAsync(this);

        ValidateIfAffectsPlaylist(request.DownloadedMediaIds, request.DownloadedWebAppIds);
        ValidateIfAffectsAudioPlaylist(request.DownloadedMediaIds);

        return Unit.Value;
    }

    private void ValidateIfAffectsPlaylist(IEnumerable<Guid> downloadedMediaIds, IEnumerable<Guid> downloadedWebAppIds)
    {
        var playlist = GetCurrentPlaylist();
        // With no scheduled and no default playlist nothing is playing, so there is nothing to
        // refresh.
        if (playlist == null) // Empty playlist
        {
            return;
        }

        // The playlist counts as affected when any of its media ids or any web app referenced by
        // its items is among the downloaded ids. For example, downloading media A while the
        // playlist holds A and B raises one changed event. Null Items is treated as no web apps.
        var affectsPlaylist = playlist.Multimedia.Any(media => downloadedMediaIds.Contains(media.MultimediaId));
        var affectsWebApp = (playlist.Items ?? []).ToWebAppReferences().Any(webApp => downloadedWebAppIds.Contains(webApp.WebAppId));
        if (!affectsPlaylist && !affectsWebApp)
        {
            return;
        }

        playbackService.RaisePlaylistChangedEvent(this, playlist);
    }

    public void ValidateIfAffectsAudioPlaylist(IEnumerable<Guid> downloadedMediaIds)
    {
        var playlist = GetCurrentAudioPlaylist();
        // Audio playlists are matched only against media ids; downloaded web app ids are not
        // considered here.
        if (playlist == null || !playlist.Multimedia.Any(media => downloadedMediaIds.Contains(media.MultimediaId))) // Empty playlist
        {
            return;
        }

        audioPlaybackService.RaiseAudioPlaylistChangedEvent(this, playlist);
    }

    /// <summary>
    /// Picks the visual playlist in effect now: a schedule matching DateTime.UtcNow wins, otherwise
    /// the playlist marked Default is used, and null is possible when neither applies.
    /// </summary>
    private Playlist? GetCurrentPlaylist()
    {
        // Get playlist to show
        var scheduledPlaylist = scheduledPlaylistsRepository.GetSingle(new CurrentScheduledPlaylistSpecification(DateTime.UtcNow));
        if (scheduledPlaylist == null)
        {
            return playlistsRepository.GetSingle(playlist => playlist.Default);
        }

        return playlistsRepository.GetSingleById(scheduledPlaylist.PlaylistId);
    }

    /// <summary>
    /// Same resolution as GetCurrentPlaylist, applied to audio schedules and audio playlists.
    /// </summary>
    private AudioPlaylist? GetCurrentAudioPlaylist()
    {
        // Get playlist to show
        var scheduledAudioPlaylist = scheduledAudioPlaylistsRepository.GetSingle(new CurrentScheduledAudioPlaylistSpecification(DateTime.UtcNow));
        if (scheduledAudioPlaylist == null)
        {
            return audioPlaylistsRepository.GetSingle(audioPlaylist => audioPlaylist.Default);
        }

        return audioPlaylistsRepository.GetSingleById(scheduledAudioPlaylist.PlaylistId);
    }
}
