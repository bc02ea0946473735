/*
 * Matches every play stat without condition, so any narrowing of the result comes only from the
 * base class.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats.Specifications;
public class ProofOfPlayStatSpecification : Specification<ProofOfPlayStat>
{
    public override Expression<Func<ProofOfPlayStat, bool>> ToExpression ()
    {
        return proofOfPlayStat => true;
    }
}
