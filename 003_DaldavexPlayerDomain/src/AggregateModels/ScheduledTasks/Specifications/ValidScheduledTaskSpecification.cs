/*
 * Matches tasks executing at or after the reference time. A task at exactly that time also
 * satisfies the unreported specification.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledTasks.Specifications;

public class ValidScheduledTaskSpecification : Specification<ScheduledTask>
{
    public ValidScheduledTaskSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledTask, bool>> ToExpression ()
    {
        return scheduledPlaylist => scheduledPlaylist.ExecutionDate >= DateTime;
    }
}
