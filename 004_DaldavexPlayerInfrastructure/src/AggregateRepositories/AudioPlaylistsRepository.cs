/*
 * Stores AudioPlaylist aggregates through the shared AggregateContext, keyed by int, using its
 * PlaylistId. BaseRepository supplies all of its behavior.
 */
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class AudioPlaylistsRepository : BaseRepository<int, AudioPlaylist>, IAudioPlaylistsRepository
    {
        public AudioPlaylistsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
