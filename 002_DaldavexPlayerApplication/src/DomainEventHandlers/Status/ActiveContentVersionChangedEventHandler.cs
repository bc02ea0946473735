/*
 * Handles a change of the active content version for visual playlists. It first clears the default
 * flag on every stored playlist and saves that change. If the status reports IsContentSet, it
 * raises an empty-playlist event when no scheduled playlist is current. Otherwise it fetches the
 * default playlist and its items, rebuilds the domain playlist, marks it default and saves it. The
 * rebuilt playlist gets items, merged multimedia, web app references, and parent and menu
 * templates, with controls mapped through templateApiMapper. An ApiException restores the previous
 * content version on the status, and other exceptions are only logged.
 */
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;
using Daldavex.Player.Domain.AggregateModels.Status.Events;

using TemplateResponse = Daldavex.Player.Application.DTOs.Api.Playlists.PlaylistResponse;
using MediaResourceResponse = Daldavex.Player.Application.DTOs.Api.Playlists.MediaResourceResponse;
using ItemResponse = Daldavex.Player.Application.DTOs.Api.Playlists.ItemResponse;
using ItemsResponse = Daldavex.Player.Application.DTOs.Api.Playlists.ItemsResponse;
using ItemTemplateResponse = Daldavex.Player.Application.DTOs.Api.Playlists.ItemTemplateResponse;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class ActiveContentVersionChangedEventHandler(
    IContentService contentService,
    ILoggerService loggerService,
    ITemplateApiMapper templateApiMapper,
    IPlaybackService playbackService,
    IPlaylistsRepository playlistsRepository,
    IPlaylistsService playlistsService,
    IScheduledPlaylistsRepository scheduledPlaylistsRepository,
    IStatusRepository statusRepository) 
    : INotificationHandler<ActiveContentVersionChangedEvent>
{
    public async ValueTask Handle(ActiveContentVersionChangedEvent notification, CancellationToken cancellationToken)
    {
        try
        {
            // Unflagging is saved before anything is fetched, so it remains committed even when
            // the fetch below throws.
            await UnmarkDefaultPlaylistsAsync();
            
            if (notification.Status.IsContentSet)
            {
                // With IsContentSet true, nothing is fetched; the empty-playlist event fires only
                // if no scheduled playlist applies now.
                CheckAndRaiseEmptyPlaylistEvent();
                return;
            }
            
            var response = await contentService.GetContent();
            // The items request depends on the PlaylistId from the first response, so these calls
            // must stay in this order.
            var itemsResponse = await playlistsService.GetItems(response.PlaylistId);

            // Unlike the audio handler, ProcessResponse saves the playlist itself.
            await ProcessResponse(response, itemsResponse);
            
            loggerService.Debug($"Default content processed: {response}");
        }
        catch (ApiException ex)
        {
            // An API failure reverts the status to its earlier content version and stages it
            // through the status repository; the earlier unflagging is not undone.
            notification.Status.RestoreActiveContentVersion();
            statusRepository.Update(notification.Status);

            loggerService.Error($"Getting active content request. Restored to version: {notification.Status.ActiveContentVersion}", ex);
        }
        catch (Exception ex)
        {
            // Other failures are only logged, so the status keeps the new version.
            loggerService.Error($"Processing active content request", ex);
        }
    }

    private async Task UnmarkDefaultPlaylistsAsync()
    {
        // Clears Default on each flagged playlist and saves once, even when the list is empty.
        var defaultPlaylists = playlistsRepository.List(playlist => playlist.Default);
        
        foreach (var playlist in defaultPlaylists)
        {
            playlist.UnmarkAsDefault();
            playlistsRepository.Update(playlist);
        }

        await playlistsRepository.UnitOfWork.SaveEntitiesAsync();
    }
    
    private void CheckAndRaiseEmptyPlaylistEvent()
    {
        // The check uses the current UTC time, so only a scheduled playlist covering this instant
        // suppresses the event.
        var specification = new CurrentScheduledPlaylistSpecification(DateTime.UtcNow);

        if (!scheduledPlaylistsRepository.Exists(specification))
        {
            playbackService.RaiseEmptyPlaylistChangedEvent(this);
        }
    }

    /// <summary>
    /// Builds the playlist from the two responses, creating it from id, name and public id when
    /// none is stored. The stored or new playlist is then updated in the order shown and saved. A
    /// null Items is replaced with an empty list before web app references are derived.
    /// </summary>
    private async Task ProcessResponse(TemplateResponse response, ItemsResponse itemsResponse)
    {
        var isUpdate = false;
        var playlist = playlistsRepository.GetSingleById(response.PlaylistId);

        if (playlist != null)
            isUpdate = true;
        else
            playlist = new Playlist(response.PlaylistId, response.Name, response.PublicId);
        
        playlist.Update(response.BackgroundColor, response.Stretch, 
            response.Interactive, response.Volume, response.Height, response.Width);
        playlist.SetItems(MakePlaylistItems(itemsResponse.Items));
        playlist.SetMultimedia(MakeMultimedia(response.Multimedia, itemsResponse.Multimedia));
        // Web app references are derived from the items set two lines above, so SetItems must come
        // first; a null Items yields an empty list.
        playlist.SetWebApps((playlist.Items ?? new List<Item>()).ToWebAppReferences());
        playlist.SetParentTemplate(MakeTemplate(response.ParentTemplate));
        playlist.SetMenuTemplate(MakeTemplate(response.MenuTemplate));
        playlist.MarkAsDefault();
        playlist.UpdateVersion(response.Version);

        if (isUpdate) playlistsRepository.Update(playlist);
        else playlistsRepository.Create(playlist);

        // This save commits either the Update or the Create staged above.
        await playlistsRepository.UnitOfWork.SaveEntitiesAsync();
    }

    private static List<Domain.AggregateModels.Playlists.MediaResource> MakeMultimedia(
        IEnumerable<MediaResourceResponse>? playlistMultimedia, IEnumerable<MediaResourceResponse>? itemMultimedia)
    {
        // Null lists count as empty, and Union drops duplicates by the response type's equality;
        // for example, [A, B] and [B, C] give [A, B, C] when both Bs compare equal.
        var multimedia = (playlistMultimedia ?? [])
            .Union(itemMultimedia ?? [])
            .ToArray();

        // Returns a fresh empty list when neither source has any multimedia.
        if (multimedia.Length == 0) 
            return [];

        return multimedia.Select(media => new Domain.AggregateModels.Playlists.MediaResource(
            media.MultimediaId, media.Extension, media.Length, media.MediaType, media.Name, media.Properties, 
            media.Md5, media.Width, media.Height, media.Shared, media.InternalId, media.ParentId)).ToList();
    }
    
    private List<Item> MakePlaylistItems(IEnumerable<ItemResponse>? items)
    {
        // A null items list yields an empty list instead of throwing.
        if (items == null) return [];
        
        return items.Select(itemResponse =>
        {
            // Each item's control tree is mapped before the item is built, because the constructor
            // takes it.
            var controls = templateApiMapper.ToTemplateRoot(itemResponse.Controls);
            
            var item = new Item(
                itemResponse.ItemId,
                itemResponse.PlaylistId,
                itemResponse.Description,
                itemResponse.Duration,
                itemResponse.Order,
                controls,
                itemResponse.Play,
                itemResponse.Home,
                itemResponse.Custom);

            // Display and playback settings go through Update rather than the constructor.
            item.Update(
                itemResponse.BackgroundColor,
                itemResponse.Stretch,
                itemResponse.Volume,
                itemResponse.CampaignId,
                itemResponse.Transition,
                itemResponse.PlayByMovement);

            // Interactions are mapped one by one and applied to the item's control tree; a null
            // list passes null through.
            item.Controls.UpdateInteractions(itemResponse.Interactions?.Select(templateApiMapper.ToInteraction));
            
            item.UpdateTags(itemResponse.Tags);
                    
            item.UpdateParameters(itemResponse.Parameters);

            return item;
        }).ToList();
    }

    private Template? MakeTemplate(ItemTemplateResponse? templateResponse)
    {
        // A missing parent or menu template stays null on the playlist.
        if (templateResponse == null) return null;

        var template = new Template
        {
            TemplateId = templateResponse.TemplateId,
            Name = templateResponse.Name,
            Height = templateResponse.Height,
            Width = templateResponse.Width,
            Custom = templateResponse.Custom,
            MultimediaId = templateResponse.MultimediaId,
            Controls = templateApiMapper.ToTemplateRoot(templateResponse.Controls)
        };

        // Interactions are applied only when the mapper produced a control root, so a null
        // Controls skips this step.
        template.Controls?.UpdateInteractions(templateResponse.Interactions?.Select(templateApiMapper.ToInteraction));

        return template;
    }
}
