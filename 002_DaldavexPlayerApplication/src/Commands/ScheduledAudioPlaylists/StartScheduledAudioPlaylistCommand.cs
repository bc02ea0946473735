/*
 * Mediator request that names, by integer id, the audio playlist to start.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ScheduledAudioPlaylists;

public class StartScheduledAudioPlaylistCommand(int playlistId) : IRequest
{
    public int PlaylistId { get; } = playlistId;
}
