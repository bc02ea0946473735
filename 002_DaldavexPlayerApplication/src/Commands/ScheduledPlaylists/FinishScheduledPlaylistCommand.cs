/*
 * Mediator request with no parameters, handled by falling back to the default playlist.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledPlaylists;

public class FinishScheduledPlaylistCommand : IRequest
{
}
