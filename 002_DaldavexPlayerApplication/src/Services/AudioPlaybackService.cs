/*
 * Relays audio playlist changes and playback stops to subscribers. A domain playlist is mapped to
 * its DTO and raised through AudioPlaylistChanged, while a stop raises StopPlaybackExecuted with
 * empty args. Both paths log the caller's type and the last announced playlist id, which a change
 * sets and a stop clears.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Services;

public class AudioPlaybackService : IAudioPlaybackService
{
    private readonly IAudioPlaylistDtoMapper _audioPlaylistDtoMapper;
    private readonly ILoggerService _loggerService;
    /// <summary>
    /// Last playlist id raised, used only in log lines; null before any change and after a stop.
    /// </summary>
    private int? _previousAudioPlaylistId;

    public event EventHandler<AudioPlaylist> AudioPlaylistChanged;
    public event EventHandler StopPlaybackExecuted;

    public AudioPlaybackService(IAudioPlaylistDtoMapper audioPlaylistDtoMapper, ILoggerService loggerService)
    {
        _audioPlaylistDtoMapper = audioPlaylistDtoMapper;
        _loggerService = loggerService;
    }

    public void RaiseAudioPlaylistChangedEvent(object sender, Domain.AggregateModels.AudioPlaylists.AudioPlaylist playlist)
    {
        _loggerService.Info($"Audio playlist changed - Caller: {sender?.GetType().Name}, Previous Id: {_previousAudioPlaylistId}, Current Id: {playlist.PlaylistId}");
        _previousAudioPlaylistId = playlist.PlaylistId;
        var playlistDto = _audioPlaylistDtoMapper.Map(playlist);
        // The caller's sender is forwarded instead of this service, so handlers see who started
        // the change.
        this.AudioPlaylistChanged?.Invoke(sender, playlistDto);
    }

    public void RaiseStopPlaybackExecutedEvent(object sender)
    {
        _loggerService.Info($"Empty playback - Caller: {sender?.GetType().Name}, Previous Id: {_previousAudioPlaylistId}");
        _previousAudioPlaylistId = null;
        this.StopPlaybackExecuted?.Invoke(sender, EventArgs.Empty);
    }
}
