/*
 * Matches every session stat without condition, so any narrowing comes only from the base class.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.SessionStats.Specifications;
public class SessionStatSpecification : Specification<SessionStat>
{
    public override Expression<Func<SessionStat, bool>> ToExpression ()
    {
        return proofOfPlayStat => true;
    }
}
