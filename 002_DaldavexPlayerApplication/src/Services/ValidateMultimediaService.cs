/*
 * Reconciles incoming media descriptions with the multimedia repository and the media directory on
 * disk. Each item is created or updated, and its download state is set from whether the file named
 * {MultimediaId}{Extension} exists with the expected length. All changes are saved together
 * through one SaveEntitiesAsync call after every item has been checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Application.Services;

internal class ValidateMultimediaService(IFileStorageService fileStorageService, IMultimediaRepository multimediaRepository) : IValidateMultimediaService
{
    public Task ValidateAsync(IEnumerable<MediaResource> multimedia)
    {
        var mediaDirectory = fileStorageService.GetMediaDirectory();

        foreach (var media in multimedia)
        {
            // CheckMediaAsync returns nothing to await, so each item is fully handled in turn
            // before the single save.
            CheckMediaAsync(mediaDirectory, media);
        }

        return multimediaRepository.UnitOfWork.SaveEntitiesAsync();
    }

    private void CheckMediaAsync(string mediaDirectory, MediaResource media)
    {
        var filePath = Path.Combine(mediaDirectory, $"{media.MultimediaId}{media.Extension}");
        var fileExist = fileStorageService.FileExist(filePath);

        var multimediaEntity = multimediaRepository.GetSingleById(media.MultimediaId);
        if (multimediaEntity == null)
        {
            multimediaEntity = new Multimedia(media.MultimediaId, media.InternalId, media.Name, media.MediaType, media.Extension, media.Length, media.Height, media.Width, media.Md5, media.Properties);
            // A new entity is marked Downloaded only when its file is already present with a
            // matching length; otherwise it keeps the state its constructor gives it.
            if (fileExist && media.Length == fileStorageService.GetFileLength(filePath))
            {
                multimediaEntity.SetDownloadState(DownloadStates.Downloaded);
            }
            multimediaRepository.Create(multimediaEntity);
        }
        else
        {
            multimediaEntity.Update(media.Name, media.Length, media.Md5, media.Properties);
            // A missing file, or a Downloaded entry whose file length differs, goes back to
            // Pending. The next check can then promote a present file with the right length: a
            // Pending entry with a 1000-byte file and Length 1000 becomes Downloaded.
            if (!fileExist || (multimediaEntity.DownloadState.Equals(DownloadStates.Downloaded) && media.Length != fileStorageService.GetFileLength(filePath)))
            {
                multimediaEntity.SetDownloadState(DownloadStates.Pending);
            }
            if (fileExist && !multimediaEntity.DownloadState.Equals(DownloadStates.Downloaded) && media.Length == fileStorageService.GetFileLength(filePath))
            {
                multimediaEntity.SetDownloadState(DownloadStates.Downloaded);
            }
            multimediaRepository.Update(multimediaEntity);
        }
    }
}
