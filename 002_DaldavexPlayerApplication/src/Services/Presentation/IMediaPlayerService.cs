/*
 * Declares playback control: playing a URI source at an integer volume, and stopping.
 */
namespace Daldavex.Player.Application.Services.Presentation;

public interface IMediaPlayerService
{
    void Stop();
    void Play(Uri source, int volume);
}
