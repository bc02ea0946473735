using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;

/// <summary>
/// Adds nothing to IRepository; scheduled playlists are keyed by int.
/// </summary>
public interface IScheduledPlaylistsRepository : IRepository<int, ScheduledPlaylist>
{
}
