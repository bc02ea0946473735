/*
 * Matches scheduled tasks whose ExecutionDate is at or before the reference time, so a task due
 * exactly then is included. The task State is not checked.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledTasks.Specifications;

public class UnreportedScheduledTasksSpecification : Specification<ScheduledTask>
{
    public UnreportedScheduledTasksSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledTask, bool>> ToExpression ()
    {
        return scheduledTask => scheduledTask.ExecutionDate <= DateTime;
    }
}
