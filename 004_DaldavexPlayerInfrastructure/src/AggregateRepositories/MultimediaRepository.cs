/*
 * Stores Multimedia aggregates keyed by Guid. BaseRepository supplies all of its behavior, and
 * DownloadState is not persisted.
 */
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class MultimediaRepository : BaseRepository<Guid, Multimedia>, IMultimediaRepository
    {
        public MultimediaRepository(AggregateContext db) : base(db)
        {
        }
    }
}
