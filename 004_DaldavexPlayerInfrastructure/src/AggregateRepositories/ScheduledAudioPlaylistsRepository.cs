/*
 * Stores ScheduledAudioPlaylist aggregates through the shared AggregateContext, keyed by int. This
 * type adds nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class ScheduledAudioPlaylistsRepository : BaseRepository<int, ScheduledAudioPlaylist>, IScheduledAudioPlaylistsRepository
    {
        public ScheduledAudioPlaylistsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
