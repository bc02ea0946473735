/*
 * Reconciles downloaded media with the content that is still scheduled once registration
 * completes. Handle first collects the media referenced by valid scheduled playlists, valid
 * scheduled audio playlists and default playlists. It then checks every media record that is not
 * Pending against that set and against the media directory. All removals and state changes are
 * committed by one save at the end.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class CheckDownloadedMediaAfterRegistrationEventHandler(
    Services.Infrastructure.IFileStorageService fileStorageService,
    IPlaylistsRepository playlistsRepository,
    IAudioPlaylistsRepository audioPlaylistsRepository,
    IMultimediaRepository multimediaRepository,
    Domain.AggregateModels.ScheduledPlaylists.IScheduledPlaylistsRepository scheduledPlaylistsRepository,
    Domain.AggregateModels.ScheduledAudioPlaylists.IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository)
    : INotificationHandler<RegistrationCompletedEvent>
{
    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        var currentReferencedMultimedia = GetCurrentReferencedMultimedia();
        CheckCurrentDownloadedMedia(currentReferencedMultimedia);

        // Committed only after the whole check, so removals and state resets are saved together.
        await multimediaRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
    }

    private List<MediaResource> GetCurrentReferencedMultimedia()
    {
        // Only schedules valid at the current UTC time count as referenced.
        var scheduledPlaylistsSpecification = new ValidScheduledPlaylistSpecification(DateTime.UtcNow);
        var scheduledPlaylistIds = scheduledPlaylistsRepository.List(scheduledPlaylistsSpecification, scheduledPlaylist => scheduledPlaylist.PlaylistId);

        var scheduledAudioPlaylistsSpecification = new ValidScheduledAudioPlaylistSpecification(DateTime.UtcNow);
        var scheduledAudioPlaylistIds = scheduledAudioPlaylistsRepository.List(scheduledAudioPlaylistsSpecification, scheduledAudioPlaylist => scheduledAudioPlaylist.PlaylistId);

        // Default playlists are always kept, whether or not they are scheduled.
        var playlists = playlistsRepository.List(playlist => scheduledPlaylistIds.Contains(playlist.PlaylistId) || playlist.Default);
        var audioPlaylists = audioPlaylistsRepository.List(playlist => scheduledAudioPlaylistIds.Contains(playlist.PlaylistId) || playlist.Default);

        // Each list is deduplicated by MultimediaId on its own. Union then joins them using
        // MediaResource's own equality.
        return [.. 
            playlists.SelectMany(playlist => playlist.Multimedia)
            .DistinctBy(media => media.MultimediaId)
            .Union(audioPlaylists.SelectMany(audioPlaylist => audioPlaylist.Multimedia).DistinctBy(media => media.MultimediaId))];
    }

    private void CheckCurrentDownloadedMedia(IReadOnlyList<MediaResource> currentReferencedMultimedia)
    {
        var mediaDirectory = fileStorageService.GetMediaDirectory();
        // Pending media are skipped, because they have no finished file to verify.
        foreach (var actualDownloadedMedia in multimediaRepository.List(media => media.DownloadStateId != DownloadStates.Pending.Id))
        {
            // The file name is the id plus the extension. For example, id 42 with ".mp4" gives
            // "<mediaDirectory>/42.mp4".
            var mediaFile = Path.Combine(mediaDirectory, $"{actualDownloadedMedia.MultimediaId}{actualDownloadedMedia.Extension}");

            // Media that no playlist references lose both the record and the file.
            if (currentReferencedMultimedia.All(referencedMedia => referencedMedia.MultimediaId != actualDownloadedMedia.MultimediaId))
            {
                multimediaRepository.Remove(actualDownloadedMedia.MultimediaId);
                fileStorageService.DeleteFile(mediaFile);
            }
            else if (!fileStorageService.FileExist(mediaFile) || actualDownloadedMedia.Length != fileStorageService.GetFileLength(mediaFile))
            {
                // A missing file, or a size mismatch such as a record Length of 1000 against a
                // 900-byte file, puts the media back to Pending.
                actualDownloadedMedia.SetDownloadState(DownloadStates.Pending);
                multimediaRepository.Update(actualDownloadedMedia);
            }
        }
    }
}
