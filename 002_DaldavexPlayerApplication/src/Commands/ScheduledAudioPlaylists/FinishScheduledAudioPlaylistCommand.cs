/*
 * Mediator request with no parameters, handled by falling back to the default audio playlist.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledAudioPlaylists;

public class FinishScheduledAudioPlaylistCommand : IRequest
{
}
