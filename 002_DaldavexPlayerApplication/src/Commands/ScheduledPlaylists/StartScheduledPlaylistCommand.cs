/*
 * Mediator request that names, by string id, the playlist to start.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledPlaylists;

public class StartScheduledPlaylistCommand(string playlistId) : IRequest
{
    public string PlaylistId { get; } = playlistId;
}
