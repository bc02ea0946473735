using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Playlists;

/// <summary>
/// Adds nothing to IRepository; playlists are keyed by string.
/// </summary>
public interface IPlaylistsRepository : IRepository<string, Playlist>
{
}
