/*
 * Keeps the local audio playlist in step with the server when a scheduled audio playlist is
 * created. If the stored playlist already has the schedule's version, only its multimedia is
 * revalidated. Otherwise the handler fetches the playlist and its items and creates the entity if
 * it is missing. It then sets the name, volume, items, multimedia and version, stores the entity
 * and saves through the repository's unit of work. API errors are logged and rethrown; any other
 * error is logged and swallowed.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Events;
using Mediator;
using DomainPlaylists = Daldavex.Player.Domain.AggregateModels.Playlists;

namespace Daldavex.Player.Application.DomainEventHandlers.ScheduledAudioPlaylists
{
    internal class CreateOrUpdateAudioPlaylistEventHandler(
        IAudioPlaylistsService audioPlaylistsService,
        ILoggerService loggerService,
        IAudioPlaylistsRepository audioPlaylistsRepository,
        IValidateMultimediaService validateMultimediaService) : INotificationHandler<ScheduledAudioPlaylistCreatedEvent>
    {
        private readonly IAudioPlaylistsService _audioPlaylistsService = audioPlaylistsService;
        private readonly ILoggerService _loggerService = loggerService;
        private readonly IAudioPlaylistsRepository _audioPlaylistsRepository = audioPlaylistsRepository;
        private readonly IValidateMultimediaService _validateMultimediaService = validateMultimediaService;

        public async ValueTask Handle(ScheduledAudioPlaylistCreatedEvent notification, CancellationToken cancellationToken)
        {
            try
            {
                // The null-forgiving operator assumes the event carries a scheduled playlist; if
                // it does not, the resulting exception is logged by the general catch.
                AudioPlaylist? audioPlaylist = _audioPlaylistsRepository.GetSingleById(notification.ScheduledAudioPlaylist!.PlaylistId);
                bool exists = audioPlaylist is not null;

                // Equal versions mean the stored copy is current, so no API call is made. For
                // example, stored 3 and scheduled 3 only validate media, while stored 2 and
                // scheduled 3 trigger a fetch.
                if (exists && audioPlaylist!.Version == notification.ScheduledAudioPlaylist.Version)
                {
                    await _validateMultimediaService.ValidateAsync(audioPlaylist.Multimedia);
                    return;
                }

                AudioPlaylistResponse? audioPlaylistResponse = await _audioPlaylistsService.GetPlaylistAsync(notification.ScheduledAudioPlaylist.PlaylistId);
                // A null response ends the handler without changing or saving anything.
                if (audioPlaylistResponse is null)
                {
                    return;
                }

                var audioItemResponse = await _audioPlaylistsService.GetItemsAsync(audioPlaylistResponse.PlaylistId);
                // The playlist id and public id are taken from the response only when the entity
                // is new; an existing entity keeps its own.
                audioPlaylist ??= new AudioPlaylist(audioPlaylistResponse.PlaylistId, audioPlaylistResponse.PublicId);

                audioPlaylist.Update(audioPlaylistResponse.Name, audioPlaylistResponse.Volume);
                audioPlaylist.SetItems(MakeAudioItems(audioItemResponse));
                audioPlaylist.SetMultimedia(MakeMultimedia(audioItemResponse));
                audioPlaylist.UpdateVersion(audioPlaylistResponse.Version);

                // The exists flag was captured before fetching, and it decides between Update and
                // Create.
                CreateOrUpdate(audioPlaylist, exists);

                await _audioPlaylistsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

                _loggerService.Debug($"Audio playlist processed: {audioPlaylistResponse}");
            }
            catch (ApiException ex)
            {
                _loggerService.Error("Getting audio playlist request", ex);
                // Rethrowing lets API failures reach the publisher, unlike other exceptions, which
                // end here.
                throw;
            }
            catch (Exception ex)
            {
                _loggerService.Error("Processing audio playlist request", ex);
            }
        }

        private void CreateOrUpdate(AudioPlaylist audioPlaylist, bool exists)
        {
            if (exists)
            {
                _audioPlaylistsRepository.Update(audioPlaylist);
                return;
            }

            _audioPlaylistsRepository.Create(audioPlaylist);
        }

        private static IEnumerable<AudioItem> MakeAudioItems(AudioItemsResponse itemsResponse)
        {
            // The returned sequence is deferred, so this mapping runs whenever the consumer
            // enumerates it.
            return itemsResponse.Items.Select(item => new AudioItem(item.AudioId, item.Description, item.Duration, item.Volume, item.AudioItemId, item.Order));
        }

        /// <summary>
        /// Builds media resources of the playlists domain type, named through the alias, one for
        /// each multimedia response.
        /// </summary>
        private static IEnumerable<DomainPlaylists.MediaResource> MakeMultimedia(AudioItemsResponse itemsResponse)
        {
            return itemsResponse.Multimedia.Select(media => new DomainPlaylists.MediaResource(media.MultimediaId, media.Extension, media.Length, media.MediaType, media.Name, media.Properties, media.Md5, media.Width, media.Height, media.Shared, media.InternalId, media.ParentId));
        }
    }
}
