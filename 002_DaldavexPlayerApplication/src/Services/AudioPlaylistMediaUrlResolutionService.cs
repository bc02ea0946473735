/*
 * Fills MediaUrl on every playlist DTO item by finding the item's AudioId in the source
 * aggregate's Multimedia and joining that entry's FullName to the media directory.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Application.Services.Infrastructure;
using System;

namespace Daldavex.Player.Application.Services
{
    internal sealed class AudioPlaylistMediaUrlResolutionService : IAudioPlaylistMediaUrlResolutionService
    {
        private IFileStorageService _fileStorageService;

        public AudioPlaylistMediaUrlResolutionService(IFileStorageService fileStorageService) =>
            _fileStorageService = fileStorageService;

        public void Resolve(AudioPlaylist source, DTOs.AudioPlaylists.AudioPlaylist destination)
        {
            destination.Items.ForEach(item =>
            {
                item.MediaUrl = BuildMediaUrl(source.Multimedia, item.AudioId);
            });
        }

        private string BuildMediaUrl(IEnumerable<MediaResource> multimedia, Guid mediaId)
        {
            // The first entry with a matching id is used. A missing entry and an empty name both
            // give an empty MediaUrl rather than a bare directory path, so the player can tell an
            // unresolved item apart.
            string? mediaFullName = multimedia.FirstOrDefault(media => media.MultimediaId == mediaId)?.FullName;
            return (string.IsNullOrEmpty(mediaFullName))
                ? string.Empty
                : Path.Combine(_fileStorageService.GetMediaDirectory(), mediaFullName);
        }
    }
}
