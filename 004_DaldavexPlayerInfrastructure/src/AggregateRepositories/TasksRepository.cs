/*
 * Stores domain Task aggregates keyed by string. Their TaskOperations and TaskStates values are
 * persisted as integer ids.
 */
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class TasksRepository : BaseRepository<string, Domain.AggregateModels.Tasks.Task>, ITasksRepository
    {
        public TasksRepository(AggregateContext db) : base(db)
        {
        }
    }
}
