/*
 * Audio playback events: callers hand in a domain audio playlist to raise AudioPlaylistChanged,
 * whose subscribers receive the application-layer type, and can also signal a stop.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;

namespace Daldavex.Player.Application.Services;

public interface IAudioPlaybackService
{
    event EventHandler<AudioPlaylist> AudioPlaylistChanged;
    event EventHandler StopPlaybackExecuted;

    void RaiseAudioPlaylistChangedEvent(object sender, Domain.AggregateModels.AudioPlaylists.AudioPlaylist playlist);
    void RaiseStopPlaybackExecutedEvent(object sender);
}
