/*
 * Handles a change of the active audio version. It first clears the default flag on every stored
 * audio playlist and saves that change by itself. If the status reports IsAudioSet, it raises a
 * stop-playback event only when no scheduled audio playlist is current. Otherwise it fetches the
 * default audio playlist and its items, then creates or updates the stored playlist and saves it
 * as the new default. An ApiException restores the status to its previous audio version, and any
 * other exception is only logged.
 */
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;
using Daldavex.Player.Domain.AggregateModels.Status.Events;

using Item = Daldavex.Player.Domain.AggregateModels.AudioPlaylists.AudioItem;
using AudioContentResponse = Daldavex.Player.Application.DTOs.Api.AudioPlaylist.AudioPlaylistResponse;
using AudioContentItemsResponse = Daldavex.Player.Application.DTOs.Api.AudioPlaylist.AudioItemsResponse;
using AudioContentItemResponse = Daldavex.Player.Application.DTOs.Api.AudioPlaylist.AudioItemResponse;

namespace Daldavex.Player.Application.DomainEventHandlers.Status;

internal class ActiveAudioVersionChangedEventHandler(
    IAudioContentService audioContentService,
    IAudioPlaylistsService audioPlaylistsService,
    ILoggerService loggerService,
    IAudioPlaylistsRepository audioPlaylistsRepository,
    IAudioPlaybackService audioPlaybackService,
    IScheduledAudioPlaylistsRepository scheduledAudioPlaylistsRepository,
    IStatusRepository statusRepository) 
    : INotificationHandler<ActiveAudioVersionChangedEvent>
{
    public async ValueTask Handle(ActiveAudioVersionChangedEvent notification, CancellationToken cancellationToken)
    {
        try
        {
            // This runs before the branch, so neither path leaves an older playlist marked
            // default, and its own save commits the change even if a later fetch throws.
            await UnmarkDefaultAudioPlaylistsAsync();
            
            if (notification.Status.IsAudioSet)
            {
                // When IsAudioSet is true, nothing is fetched and playback is stopped only if no
                // scheduled audio playlist applies right now.
                StopAudioPlaybackIfNoScheduledAudioPlaylist();
                return;
            }
            
            // The PlaylistId from the content response feeds the items request, so these two calls
            // must run in this order.
            var response = await audioContentService.GetContentAsync();
            var itemsResponse = await audioPlaylistsService.GetItemsAsync(response.PlaylistId);

            ProcessResponse(response, itemsResponse);

            // ProcessResponse only stages the create or update, and this save commits it; only
            // this save receives the cancellation token.
            await audioPlaylistsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);

            loggerService.Debug($"Default audio content processed: {response}");
        }
        catch (ApiException ex)
        {
            // On an API failure, the status is reverted to its earlier audio version and staged
            // through the status repository, and the playlists unflagged earlier stay unflagged.
            notification.Status.RestoreActiveAudioVersion();
            statusRepository.Update(notification.Status);

            loggerService.Error($"Getting active audio content request. Restored to version: {notification.Status.ActiveAudioVersion}", ex);
        }
        catch (Exception ex)
        {
            // Other failures are only logged, and the status keeps the new version.
            loggerService.Error($"Processing active audio content request", ex);
        }
    }
    
    /// <summary>
    /// Loads the playlist by the response id, or builds one from the id and public id. It then
    /// overwrites name, volume, items, multimedia and version, marks it default, and stages Update
    /// for a loaded playlist or Create for a new one; it does not save.
    /// </summary>
    private void ProcessResponse(AudioContentResponse playlistResponse, AudioContentItemsResponse itemsResponse)
    {
        var isUpdate = false;
        var playlist = audioPlaylistsRepository.GetSingleById(playlistResponse.PlaylistId);

        if (playlist != null) 
            isUpdate = true;
        else
            playlist = new AudioPlaylist(playlistResponse.PlaylistId, playlistResponse.PublicId);

        playlist.Update(playlistResponse.Name, playlistResponse.Volume);
        playlist.SetItems(MakeAudioItems(itemsResponse));
        playlist.SetMultimedia(MakeMultimedia(itemsResponse));
        playlist.UpdateVersion(playlistResponse.Version);

        playlist.MarkAsDefault();
        
        if (isUpdate)
            audioPlaylistsRepository.Update(playlist);
        else
            audioPlaylistsRepository.Create(playlist);
    }

    /// <summary>
    /// Maps each item response to exactly one domain audio item; the Select is deferred until the
    /// result is enumerated.
    /// </summary>
    private static IEnumerable<Item> MakeAudioItems(AudioContentItemsResponse itemsResponse) => itemsResponse.Items
        .Select(item => new Item(item.AudioId, item.Description, item.Duration, item.Volume, item.AudioItemId, item.Order));
    
    /// <summary>
    /// Multimedia here comes only from the items response, with each field passed straight through.
    /// </summary>
    private static IEnumerable<MediaResource> MakeMultimedia(AudioContentItemsResponse itemsResponse) => itemsResponse.Multimedia
        .Select(media => new MediaResource(
            media.MultimediaId, media.Extension, media.Length, media.MediaType, media.Name, media.Properties, 
            media.Md5, media.Width, media.Height, media.Shared, media.InternalId, media.ParentId));
    
    private async Task UnmarkDefaultAudioPlaylistsAsync()
    {
        // Clears Default on each flagged playlist; when none are flagged, the loop is skipped but
        // the save still runs.
        var defaultPlaylists = audioPlaylistsRepository.List(playlist => playlist.Default);
        
        foreach (var playlist in defaultPlaylists)
        {
            playlist.UnmarkAsDefault();
            audioPlaylistsRepository.Update(playlist);
        }

        await audioPlaylistsRepository.UnitOfWork.SaveEntitiesAsync();
    }
    
    private void StopAudioPlaybackIfNoScheduledAudioPlaylist()
    {
        // The specification is built from the current UTC time, so "current" means scheduled for
        // this instant; the stop event names this handler as its sender.
        var specification = new CurrentScheduledAudioPlaylistSpecification(DateTime.UtcNow);

        if (!scheduledAudioPlaylistsRepository.Exists(specification))
        {
            audioPlaybackService.RaiseStopPlaybackExecutedEvent(this);
        }
    }
}
