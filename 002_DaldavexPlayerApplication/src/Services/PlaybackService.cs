/*
 * Relays playback events: callers invoke a Raise method, and the service raises the matching event
 * with the caller as sender. It keeps a copy of the current playlist as a DTO. That copy is mapped
 * from the domain playlist on each change, or reset to Playlist.Empty, and RaisePlayByTagEvent
 * searches it. Playlist changes and resets are logged with the previous and new ids and stamped in
 * LastPlaylistChangedAt in UTC.
 */
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.DTOs.WebApps;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldavex.Player.Application.Services
{
    public class PlaybackService : IPlaybackService
    {
        private IPlaylistDtoMapper _playlistDtoMapper;
        private ILoggerService _loggerService;
        private string _previousPlaylistId;
        /// <summary>
        /// Starts as Playlist.Empty, so a tag lookup before the first playlist change searches the
        /// empty playlist.
        /// </summary>
        private Playlist _currentPlaylist;

        public PlaybackService(IPlaylistDtoMapper playlistDtoMapper,
            ILoggerService loggerService)
        {
            _playlistDtoMapper = playlistDtoMapper;
            _loggerService = loggerService;
            _currentPlaylist = Playlist.Empty;
        }

        public DateTime LastPlaylistChangedAt { get; private set; }

        public CurrentPlayingItem CurrentPlayingItem { get; private set; }

        public event EventHandler<Playlist>? PlaylistChanged;
        public event EventHandler<int>? GoToItemExecuted;
        public event EventHandler<bool>? PlaybackStateChanged;
        public event EventHandler<int>? IdleTimeChanged;
        public event EventHandler<WebApp>? WebAppStateChanged;
        public event EventHandler<WebApp>? WebAppSettingsChanged;

        public void RaisePlaylistChangedEvent(object sender, Domain.AggregateModels.Playlists.Playlist playlist)
        {
            _loggerService.Info($"Playlist changed - Caller: {sender?.GetType().Name}, " +
                $"Previous Id: {_previousPlaylistId}, Current Id: {playlist.PlaylistId}");
            // The log line above still shows the old id, because the stored id is replaced only
            // after logging.
            _previousPlaylistId = playlist.PlaylistId;
            LastPlaylistChangedAt = DateTime.UtcNow;

            Playlist playlistDto = _playlistDtoMapper.Map(playlist);
            // The copy is updated before the event is raised, so handlers that look up items by
            // tag see the new playlist.
            _currentPlaylist = playlistDto;
            PlaylistChanged?.Invoke(sender, playlistDto);
        }

        public void RaiseGoToItemExecutedEvent(object sender, int itemId)
        {
            GoToItemExecuted?.Invoke(sender, itemId);
        }

        public int? RaisePlayByTagEvent(object sender, IEnumerable<string> tags)
        {
            // The tags are copied into a list once because they are checked again for every item.
            var tagList = tags.ToList();
            // Only items with a tag matching a requested tag, ignoring case, are considered. The
            // item with the most matching tags wins, and ties go to the lowest Order. For
            // requested tags "news" and "Sport", an item at Order 2 tagged news and sport (2
            // matches) beats an item at Order 1 tagged news (1 match). Items with null Tags, or a
            // playlist with null Items, yield no match.
            Item? item = _currentPlaylist.Items?
                .Where(playlistItem => playlistItem.Tags?
                    .Any(tag => tagList.Contains(tag, StringComparer.OrdinalIgnoreCase)) == true)
                .OrderByDescending(playlistItem => playlistItem.Tags!.Count(
                    tag => tagList.Contains(tag, StringComparer.OrdinalIgnoreCase)))
                .ThenBy(playlistItem => playlistItem.Order)
                .FirstOrDefault();

            if (item == null)
            {
                return null;
            }

            RaiseGoToItemExecutedEvent(sender, item.ItemId);
            // The caller gets the chosen item's Duration after handlers are told to jump to its
            // ItemId. When nothing matches, no event is raised and null is returned.
            return item.Duration;
        }

        public void RaisePlaybackStateChangedEvent(object sender, bool state)
        {
            PlaybackStateChanged?.Invoke(sender, state);
        }

        public void RaiseIdleTimeChangedEvent(object sender, int idleTime)
        {
            IdleTimeChanged?.Invoke(sender, idleTime);
        }

        public void RaiseEmptyPlaylistChangedEvent(object sender)
        {
            _loggerService.Info("Empty playlist changed - Caller: " + sender?.GetType().Name +
                ", Previous Id: " + _previousPlaylistId);
            // Cleared so the next change logs no previous id.
            _previousPlaylistId = null;
            LastPlaylistChangedAt = DateTime.UtcNow;

            _currentPlaylist = Playlist.Empty;
            PlaylistChanged?.Invoke(sender, Playlist.Empty);
        }

        public void RaiseWebAppStateChangedEvent(object sender, WebApp webApp)
        {
            WebAppStateChanged?.Invoke(sender, webApp);
        }

        public void RaiseWebAppSettingsChangedEvent(object sender, WebApp webApp)
        {
            WebAppSettingsChanged?.Invoke(sender, webApp);
        }

        /// <summary>
        /// The value is stored as given, including null.
        /// </summary>
        public void SetCurrentPlayingItem(CurrentPlayingItem? playingItem)
        {
            CurrentPlayingItem = playingItem;
        }
    }
}
