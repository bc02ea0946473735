/*
 * Connects commands with the player. Senders raise playlist, navigation, playback state, idle time
 * and web app events, and subscribers receive application-layer payloads. The playlist raise
 * method takes a domain playlist, while PlaylistChanged delivers the application-layer Playlist.
 * The service also holds the item now playing, set through SetCurrentPlayingItem, and the time the
 * playlist last changed.
 */
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.DTOs.WebApps;

namespace Daldavex.Player.Application.Services;

public interface IPlaybackService
{
    DateTime LastPlaylistChangedAt { get; }

    CurrentPlayingItem CurrentPlayingItem { get; }

    event EventHandler<Playlist> PlaylistChanged;
    event EventHandler<int> GoToItemExecuted;
    event EventHandler<bool> PlaybackStateChanged;
    event EventHandler<int> IdleTimeChanged;
    event EventHandler<DTOs.WebApps.WebApp> WebAppStateChanged;
    event EventHandler<DTOs.WebApps.WebApp> WebAppSettingsChanged;

    void RaisePlaylistChangedEvent(object sender, Domain.AggregateModels.Playlists.Playlist playlist);
    void RaiseGoToItemExecutedEvent(object sender, int itemId);
    int? RaisePlayByTagEvent(object sender, IEnumerable<string> tags);
    void RaisePlaybackStateChangedEvent(object sender, bool state);
    void RaiseIdleTimeChangedEvent(object sender, int idleTime);
    /// <summary>
    /// Lets a caller signal a playlist change when it has no playlist to pass.
    /// </summary>
    void RaiseEmptyPlaylistChangedEvent(object sender);
    void RaiseWebAppStateChangedEvent(object sender, DTOs.WebApps.WebApp webApp);
    void RaiseWebAppSettingsChangedEvent(object sender, DTOs.WebApps.WebApp webApp);
    void SetCurrentPlayingItem(CurrentPlayingItem playingItem);
}
