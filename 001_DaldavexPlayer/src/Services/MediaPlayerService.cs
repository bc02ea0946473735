using System.Windows.Media;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Services;

/// <summary>
/// Plays the background audio with a WPF MediaPlayer, one source at a time. The playlist
/// events come from background threads, so the MediaPlayer is used on its own dispatcher.
/// </summary>
public class MediaPlayerService : IMediaPlayerService
{
    private readonly MediaPlayer _mediaPlayer = new();

    /// <summary>
    /// The volume is a percentage (0-100); MediaPlayer takes 0-1.
    /// </summary>
    public void Play(Uri source, int volume)
        => _mediaPlayer.Dispatcher.Invoke(() =>
        {
            _mediaPlayer.Open(source);
            _mediaPlayer.Volume = volume / 100.0;
            _mediaPlayer.Play();
        });

    public void Stop()
        => _mediaPlayer.Dispatcher.Invoke(() =>
        {
            _mediaPlayer.Stop();
            _mediaPlayer.Close();
        });
}
