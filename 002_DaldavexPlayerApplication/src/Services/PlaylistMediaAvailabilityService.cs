/*
 * Strips a playlist DTO down to content whose files are actually on local storage, changing the
 * destination in place. RemoveUnavailable takes the source playlist's media marked Downloaded and
 * keeps only those whose file on disk has the recorded length. It also takes web apps marked
 * Downloaded whose entry point file exists. Those two ID sets then decide which items are dropped
 * and whether the parent and menu templates lose their controls.
 */
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.DTOs.Playlists.Templates;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Media.Specifications;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Daldavex.Player.Application.Services
{
    internal sealed class PlaylistMediaAvailabilityService : IPlaylistMediaAvailabilityService
    {
        private IFileStorageService _fileStorageService;
        private IMultimediaRepository _multimediaRepository;
        private IWebAppsRepository _webAppsRepository;

        public PlaylistMediaAvailabilityService(IFileStorageService fileStorageService, IMultimediaRepository multimediaRepository, IWebAppsRepository webAppsRepository)
        {
            _fileStorageService = fileStorageService;
            _multimediaRepository = multimediaRepository;
            _webAppsRepository = webAppsRepository;
        }

        public void RemoveUnavailable(Domain.AggregateModels.Playlists.Playlist source, DTOs.Playlists.Playlist destination)
        {
            // Limits the lookup to media referenced by the source playlist that are in the
            // Downloaded state.
            MultimediaSpecification mediaSpecification = new MultimediaSpecification
            {
                MediaIds = source.Multimedia.Select(media => media.MultimediaId),
                State = DownloadStates.Downloaded,
            };

            mediaSpecification.DisablePagination();

            // The Downloaded state alone is not enough: a media ID is kept only if its file length
            // also matches, so a partial file is treated as unavailable.
            IEnumerable<Guid> downloadedMediaIds = _multimediaRepository
                .List(mediaSpecification)
                .Where(media => IsFileComplete(media.FullName, media.Length, _fileStorageService.GetMediaDirectory()))
                .Select(media => media.MultimediaId)
                .Distinct();

            // Every downloaded web app is considered, not just those in this playlist. A HashSet
            // gives fast Contains lookups in IsWebAppsComplete.
            var downloadedWebAppIds = _webAppsRepository
                .List(webApp => webApp.DownloadStateId == DownloadStates.Downloaded.Id)
                .Where(webApp => webApp.EntryPointPath != null && _fileStorageService.FileExist(webApp.EntryPointPath))
                .Select(webApp => webApp.WebAppId)
                .ToHashSet();

            RemoveItemsWithUndownloadedMultimedia(destination.Items, downloadedMediaIds, downloadedWebAppIds);
            RemoveTemplateControlsWithUndownloadedMultimedia(destination.ParentTemplate, downloadedMediaIds, downloadedWebAppIds);
            RemoveTemplateControlsWithUndownloadedMultimedia(destination.MenuTemplate, downloadedMediaIds, downloadedWebAppIds);
        }

        /// <summary>
        /// A null template or null Controls is left alone. Otherwise this is all or nothing: one
        /// missing media or web app clears the whole Controls object instead of removing single
        /// controls.
        /// </summary>
        private static void RemoveTemplateControlsWithUndownloadedMultimedia(Template? template, IEnumerable<Guid> downloadedMediaIds, IEnumerable<Guid> downloadedWebAppIds)
        {
            if (template?.Controls != null)
            {
                if (!IsMultimediaTemplateComplete(template.Controls, downloadedMediaIds) || !IsWebAppsComplete(template.Controls, downloadedWebAppIds))
                {
                    template.Controls = null;
                }
            }
        }

        /// <summary>
        /// A null list is skipped. Each item is removed whole when its controls reference anything
        /// unavailable.
        /// </summary>
        private static void RemoveItemsWithUndownloadedMultimedia(List<Item>? items, IEnumerable<Guid> downloadedMediaIds, IEnumerable<Guid> downloadedWebAppIds)
        {
            items?.RemoveAll(item => !IsMultimediaTemplateComplete(item.Controls, downloadedMediaIds) || !IsWebAppsComplete(item.Controls, downloadedWebAppIds));
        }

        /// <summary>
        /// A template with no web apps passes. A WebAppId that is not a valid Guid counts as
        /// missing, so its template fails.
        /// </summary>
        private static bool IsWebAppsComplete(TemplateRoot template, IEnumerable<Guid> downloadedWebAppIds)
        {
            if (template.WebApps == null || template.WebApps.Count == 0)
            {
                return true;
            }

            return template.WebApps.All(webApp => Guid.TryParse(webApp.WebAppId, out var webAppId) && downloadedWebAppIds.Contains(webAppId));
        }

        /// <summary>
        /// Collects every media reference: images, both button states, videos, each slider's media
        /// and the background. Null collections add nothing, and null or empty IDs are dropped. For
        /// example, a button with MediaId "a" and a null PressedMediaId adds only "a".
        /// </summary>
        private static bool IsMultimediaTemplateComplete(TemplateRoot template, IEnumerable<Guid> downloadedMediaIds)
        {
            IEnumerable<string> imageIds = template.Images?.Select(image => image.MediaId) ?? [];
            IEnumerable<string> buttonNormalIds = template.Buttons?.Select(button => button.MediaId) ?? [];
            IEnumerable<string> buttonPressedIds = template.Buttons?.Select(button => button.PressedMediaId) ?? [];
            IEnumerable<string> videoIds = template.Videos?.Select(video => video.MediaId) ?? [];
            IEnumerable<string> sliderIds = template.MediaSliders?.SelectMany(mediaSlider => mediaSlider.Media).Select(media => media.MediaId) ?? [];

            IEnumerable<string> templateMediaIds = imageIds
                .Concat(buttonNormalIds)
                .Concat(buttonPressedIds)
                .Concat(videoIds)
                .Concat(sliderIds)
                .Concat([template.Background?.MediaId])
                .Distinct()
                .Where(mediaId => !string.IsNullOrEmpty(mediaId))
                .ToList();

            return IsMultimediaReady(templateMediaIds, downloadedMediaIds);
        }

        private static bool IsMultimediaReady(IEnumerable<string>? templateMediaIds, IEnumerable<Guid> downloadedMediaIds)
        {
            // A null or empty ID list counts as ready, because All returns true on an empty
            // sequence.
            return templateMediaIds == null || templateMediaIds.All(mediaId => IsMediaReady(downloadedMediaIds, mediaId));
        }

        private static bool IsMediaReady(IEnumerable<Guid> downloadedMediaIds, string mediaId)
        {
            // Guid.ToString() gives lowercase, hyphenated text, so only template IDs written
            // exactly that way can match.
            return downloadedMediaIds.Any(media => media.ToString() == mediaId);
        }

        /// <summary>
        /// If the recorded length is 1000 but the file at mediaDirectory/fullName is 512 bytes
        /// long, this returns false and the media is excluded.
        /// </summary>
        private bool IsFileComplete(string fullName, int length, string mediaDirectory)
        {
            string pathToFile = Path.Combine(mediaDirectory, fullName);
            return length == _fileStorageService.GetFileLength(pathToFile);
        }
    }
}
