using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Tasks;

/// <summary>
/// Adds nothing to IRepository; tasks are keyed by string.
/// </summary>
public interface ITasksRepository : IRepository<string, Task>
{
}
