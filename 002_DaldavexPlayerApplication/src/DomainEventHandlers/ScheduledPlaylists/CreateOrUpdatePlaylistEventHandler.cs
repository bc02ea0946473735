/*
 * Keeps the local playlist in step with the server when a scheduled playlist is created. If the
 * stored playlist already has the schedule's version, its multimedia and web apps are only
 * revalidated. Otherwise the handler fetches the playlist and its items and creates the entity if
 * it is missing. It then applies display settings, items, merged multimedia, web app references
 * derived from the items, menu and parent templates, and finally the version. After that it
 * creates or updates the entity and saves through the unit of work. API errors are logged and
 * rethrown; other errors are logged and swallowed.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.ScheduledPlaylists
{
    internal class CreateOrUpdatePlaylistEventHandler(
        IPlaylistsRepository playlistsRepository,
        IPlaylistsService playlistsService,
        ILoggerService loggerService,
        ITemplateApiMapper templateApiMapper,
        IValidateMultimediaService validateMultimediaService,
        IValidateWebAppsService validateWebAppsService) : INotificationHandler<ScheduledPlaylistCreatedEvent>
    {
        private readonly IPlaylistsRepository _playlistsRepository = playlistsRepository;
        private readonly IPlaylistsService _playlistsService = playlistsService;
        private readonly ILoggerService _loggerService = loggerService;
        private readonly ITemplateApiMapper _templateApiMapper = templateApiMapper;
        private readonly IValidateMultimediaService _validateMultimediaService = validateMultimediaService;
        private readonly IValidateWebAppsService _validateWebAppsService = validateWebAppsService;

        public async ValueTask Handle(ScheduledPlaylistCreatedEvent notification, CancellationToken cancellationToken)
        {
            try
            {
                Playlist? playlist = _playlistsRepository.GetSingleById(notification.ScheduledPlaylist!.PlaylistId);
                bool exist = playlist is not null;

                // Matching versions skip every API call. Media validation is awaited before web
                // app validation, so a failure in the first prevents the second.
                if (exist && playlist!.Version == notification.ScheduledPlaylist.Version)
                {
                    await _validateMultimediaService.ValidateAsync(playlist.Multimedia);
                    await _validateWebAppsService.ValidateAsync(playlist.WebApps);
                    return;
                }

                PlaylistResponse playlistResponse = await _playlistsService.GetPlaylistAsync(notification.ScheduledPlaylist!.PlaylistId);
                // Items are requested by the id returned in the playlist response, not by the
                // scheduled id.
                ItemsResponse items = await _playlistsService.GetItems(playlistResponse.PlaylistId);
                playlist ??= new Playlist(playlistResponse.PlaylistId, playlistResponse.Name, playlistResponse.PublicId);

                playlist.Update(
                    playlistResponse.BackgroundColor,
                    playlistResponse.Stretch,
                    playlistResponse.Interactive,
                    playlistResponse.Volume,
                    playlistResponse.Height,
                    playlistResponse.Width);

                playlist.SetItems(MakePlaylistItems(items.Items));
                playlist.SetMultimedia(MakeMultimedia(playlistResponse.Multimedia, items.Multimedia));
                // Web app references come from the items set just above, so this call must follow
                // SetItems; null Items fall back to an empty list.
                playlist.SetWebApps((playlist.Items ?? []).ToWebAppReferences());
                playlist.SetMenuTemplate(MakeTemplate(playlistResponse.MenuTemplate));
                playlist.SetParentTemplate(MakeTemplate(playlistResponse.ParentTemplate));
                playlist.UpdateVersion(playlistResponse.Version);

                CreateOrUpdate(playlist, exist);

                // A single save commits the create or update, including items, multimedia and
                // templates.
                await _playlistsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

                _loggerService.Debug($"Playlist processed: {playlistResponse}");
            }
            catch (ApiException ex)
            {
                _loggerService.Error("Getting playlist request", ex);
                // Rethrowing lets API failures reach the publisher, while any other exception
                // stops at the next catch.
                throw;
            }
            catch (Exception ex)
            {
                _loggerService.Error("Processing playlist request", ex);
            }
        }

        private void CreateOrUpdate(Playlist playlist, bool exist)
        {
            if (exist)
            {
                _playlistsRepository.Update(playlist);
                return;
            }

            _playlistsRepository.Create(playlist);
        }

        private static List<MediaResource> MakeMultimedia(IEnumerable<MediaResourceResponse>? playlistMultimedia, IEnumerable<MediaResourceResponse>? itemMultimedia)
        {
            // Union drops duplicates under the response type's equality and keeps playlist media
            // ahead of item media. Either list may be null. For example, playlist [A, B] and items
            // [B, C] give [A, B, C] when the two B entries compare equal.
            var multimediaResponse = (playlistMultimedia ?? [])
                .Union(itemMultimedia ?? [])
                .ToList();

            // An empty merge returns an empty list; otherwise each response maps one-to-one to a
            // media resource.
            return multimediaResponse.Count == 0 ? [] : multimediaResponse.Select(media => new MediaResource(media.MultimediaId, media.Extension, media.Length, media.MediaType, media.Name, media.Properties, media.Md5, media.Width, media.Height, media.Shared, media.InternalId, media.ParentId)).ToList();
        }

        private List<Item> MakePlaylistItems(IEnumerable<ItemResponse>? items)
        {
            // A missing item list becomes empty, so SetItems never receives null from this method.
            if (items is null)
            {
                return [];
            }

            return items.Select(itemResponse =>
            {
                // Controls are mapped first because the Item constructor takes them.
                var controlResource = _templateApiMapper.ToTemplateRoot(itemResponse.Controls);
                Item item = new(
                    itemResponse.ItemId,
                    itemResponse.PlaylistId,
                    itemResponse.Description,
                    itemResponse.Duration,
                    itemResponse.Order,
                    controlResource,
                    itemResponse.Play,
                    itemResponse.Home,
                    itemResponse.Custom);
                item.Update(itemResponse.BackgroundColor, itemResponse.Stretch, itemResponse.Volume, itemResponse.CampaignId, itemResponse.Transition, itemResponse.PlayByMovement);
                // Interactions are applied after construction to the item's mapped controls; a
                // null interaction list is passed through as null.
                item.Controls.UpdateInteractions(itemResponse.Interactions?.Select(_templateApiMapper.ToInteraction));
                item.UpdateTags(itemResponse.Tags);
                item.UpdateParameters(itemResponse.Parameters);

                return item;
            }).ToList();
        }

        private Template? MakeTemplate(ItemTemplateResponse? templateResponse)
        {
            // A missing template yields null, which is then passed straight to SetMenuTemplate or
            // SetParentTemplate.
            if (templateResponse is null) return null;

            var templateControlResource = _templateApiMapper.ToTemplateRoot(templateResponse.Controls);

            Template template = new()
            {
                MultimediaId = templateResponse.MultimediaId,
                TemplateId = templateResponse.TemplateId,
                Name = templateResponse.Name,
                Height = templateResponse.Height,
                Width = templateResponse.Width,
                Custom = templateResponse.Custom,
                Controls = templateControlResource
            };

            // If mapping produced no controls, the null-conditional call skips the template's
            // interactions.
            template.Controls?.UpdateInteractions(templateResponse.Interactions?.Select(_templateApiMapper.ToInteraction));

            return template;
        }
    }
}
