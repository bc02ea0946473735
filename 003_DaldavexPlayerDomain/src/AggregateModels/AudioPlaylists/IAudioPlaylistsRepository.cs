using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.AudioPlaylists;

/// <summary>
/// Adds nothing to IRepository; audio playlists are keyed by int.
/// </summary>
public interface IAudioPlaylistsRepository : IRepository<int, AudioPlaylist>
{
}
