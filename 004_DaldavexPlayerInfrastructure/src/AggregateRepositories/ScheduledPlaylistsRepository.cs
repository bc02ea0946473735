/*
 * Stores ScheduledPlaylist aggregates through the shared AggregateContext, keyed by int. Unlike
 * most of these repositories, it is public.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    public class ScheduledPlaylistsRepository : BaseRepository<int, ScheduledPlaylist>, IScheduledPlaylistsRepository
    {
        public ScheduledPlaylistsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
