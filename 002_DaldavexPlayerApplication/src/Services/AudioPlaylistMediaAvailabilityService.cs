/*
 * Trims a playlist DTO's items down to those whose media is recorded as downloaded and whose file
 * on disk has the stored length. It builds a specification from the DTO's audio ids and lists
 * every matching record. It keeps the ids whose file lengths check out, then removes each DTO item
 * whose AudioId is not among them. The source aggregate is not read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Media.Specifications;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Application.Services
{
    internal sealed class AudioPlaylistMediaAvailabilityService : IAudioPlaylistMediaAvailabilityService
    {
        private IFileStorageService _fileStorageService;
        private IMultimediaRepository _multimediaRepository;

        public AudioPlaylistMediaAvailabilityService(IFileStorageService fileStorageService,
            IMultimediaRepository multimediaRepository)
        {
            _fileStorageService = fileStorageService;
            _multimediaRepository = multimediaRepository;
        }

        public void RemoveUnavailable(AudioPlaylist source, DTOs.AudioPlaylists.AudioPlaylist destination)
        {
            MultimediaSpecification specification = new MultimediaSpecification
            {
                MediaIds = destination.Items.Select(item => item.AudioId),
                State = DownloadStates.Downloaded
            };

            // Turned off so the repository returns every matching record rather than one page,
            // which would drop items beyond it.
            specification.DisablePagination();

            string mediaDirectory = _fileStorageService.GetMediaDirectory();

            // A record survives only if its file exists at the expected size; Distinct collapses
            // several records sharing one MultimediaId.
            IEnumerable<Guid> downloadedMultimedia = _multimediaRepository.List(specification)
                .Where(media => IsFileComplete(media.FullName, media.Length, mediaDirectory))
                .Select(media => media.MultimediaId).Distinct();

            destination.Items.RemoveAll(item => !downloadedMultimedia.Contains(item.AudioId));
        }

        private bool IsFileComplete(string fullName, int length, string mediaDirectory)
        {
            string filePath = Path.Combine(mediaDirectory, fullName);
            // An exact match is required: a stored length of 1000 with 999 bytes on disk counts as
            // incomplete, and the item is removed.
            return (length == _fileStorageService.GetFileLength(filePath));
        }
    }
}
