/*
 * Stores ScheduledTask aggregates keyed by int. They are rebuilt with their stored Params through
 * the constructor mapping in AggregateContext.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class ScheduledTasksRepository : BaseRepository<int, ScheduledTask>, IScheduledTasksRepository
    {
        public ScheduledTasksRepository(AggregateContext db) : base(db)
        {
        }
    }
}
