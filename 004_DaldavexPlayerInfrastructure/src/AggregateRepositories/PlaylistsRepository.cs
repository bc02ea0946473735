/*
 * Stores Playlist aggregates keyed by string, with PlaylistId as the document id. All behavior
 * comes from BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class PlaylistsRepository : BaseRepository<string, Playlist>, IPlaylistsRepository
    {
        public PlaylistsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
