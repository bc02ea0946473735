using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;

/// <summary>
/// Adds nothing to IRepository; scheduled audio playlists are keyed by int.
/// </summary>
public interface IScheduledAudioPlaylistsRepository : IRepository<int, ScheduledAudioPlaylist>
{
}
