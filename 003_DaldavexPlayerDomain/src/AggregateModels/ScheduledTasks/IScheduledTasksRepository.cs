using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledTasks;

/// <summary>
/// Adds nothing to IRepository; scheduled tasks are keyed by int.
/// </summary>
public interface IScheduledTasksRepository : IRepository<int, ScheduledTask>
{
}
