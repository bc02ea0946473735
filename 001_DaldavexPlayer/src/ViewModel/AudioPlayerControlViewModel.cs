/*
 * Plays an audio playlist item by item, with a timer set to each item's duration that moves
 * playback on to the next item. Playlist-changed and stop events from the playback service are
 * routed through two commands into OnAudioPlaylistChanged and Stop. When a replacement playlist
 * arrives during playback and still holds the playing item, only the index is re-pointed and that
 * item keeps playing. Otherwise playback moves to the next index. A null or empty playlist stops
 * everything.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Windows.Input;

namespace Daldavex.Player.ViewModel
{
    public class AudioPlayerControlViewModel : BaseViewModel
    {
        private readonly IMediaPlayerService _mediaPlayerService;
        private readonly IDispatcherTimer _playbackTimer;
        /// <summary>
        /// -1 means nothing has played yet, so the first advance lands on index 0.
        /// </summary>
        private int _currentItemIndex = -1;
        private AudioPlaylist _currentPlaylist;

        /// <summary>
        /// Id of the item now playing; it is used to find that item again in a replacement
        /// playlist.
        /// </summary>
        internal int CurrentItemId;

        public AudioPlayerControlViewModel(
            IAudioPlaybackService audioPlaybackService,
            IMediaPlayerService mediaPlayerService,
            IDispatcherTimer playbackTimer)
        {
            AudioPlaylistChangedCommand = new RelayCommand<AudioPlaylist>(OnAudioPlaylistChanged);
            StopPlaybackExecutedCommand = new RelayCommand(Stop);

            audioPlaybackService.AudioPlaylistChanged += (_, playlist)
                => AudioPlaylistChangedCommand.Execute(playlist);

            audioPlaybackService.StopPlaybackExecuted += (_, _)
                => StopPlaybackExecutedCommand.Execute(null);

            _mediaPlayerService = mediaPlayerService;
            _playbackTimer = playbackTimer;
            _playbackTimer.Tick += PlaybackTimerElapsed;
        }

        public ICommand AudioPlaylistChangedCommand { get; }
        public ICommand StopPlaybackExecutedCommand { get; }

        private void PlaybackTimerElapsed(object sender, EventArgs e)
        {
            PlayNextItem();
        }

        private void OnAudioPlaylistChanged(AudioPlaylist audioPlaylist)
        {
            _currentPlaylist = audioPlaylist;

            if (_currentPlaylist == null || _currentPlaylist.Items.Count == 0)
            {
                Stop();
                return;
            }

            // An enabled timer means an item is playing. For example, while id 7 plays, a new list
            // [5, 7, 9] sets the index to 1, so the next tick plays 9.
            if (_playbackTimer.IsEnabled
                && _currentPlaylist.Items.Exists(item => item.AudioItemId == CurrentItemId))
            {
                _currentItemIndex = _currentPlaylist.Items.FindIndex(item => item.AudioItemId == CurrentItemId);
            }
            else
            {
                // The index kept from the old list is reused modulo the new count; for example, an
                // old index of 3 with a new 2-item list gives (3 + 1) % 2 = 0.
                PlayNextItem();
            }
        }

        private void Stop()
        {
            _playbackTimer.Stop();
            _mediaPlayerService.Stop();
        }

        private void PlayNextItem()
        {
            Stop();

            // Wraps to the start after the last item; with a fresh view model the index starts at
            // -1, so the first item played is the first of the list.
            _currentItemIndex = (_currentItemIndex + 1) % _currentPlaylist.Items.Count;
            AudioItem currentItem = _currentPlaylist.Items[_currentItemIndex];

            CurrentItemId = currentItem.AudioItemId;

            // The item's Duration is read as milliseconds.
            _playbackTimer.Interval = TimeSpan.FromMilliseconds(currentItem.Duration);
            // MediaUrl must be an absolute URI; the Uri constructor throws on a relative or
            // malformed string.
            _mediaPlayerService.Play(new Uri(currentItem.MediaUrl, UriKind.Absolute), currentItem.Volume);
            _playbackTimer.Start();
        }
    }
}
