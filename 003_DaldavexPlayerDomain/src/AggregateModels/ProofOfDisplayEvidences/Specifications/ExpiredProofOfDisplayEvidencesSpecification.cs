/*
 * Matches evidence whose ExpirationDate falls strictly before the reference date fixed at
 * construction. For a reference of noon, evidence expiring exactly at noon is not matched.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences.Specifications;

public sealed class ExpiredProofOfDisplayEvidencesSpecification : Specification<ProofOfDisplayEvidence>
{
    public ExpiredProofOfDisplayEvidencesSpecification(DateTime referenceDate)
    {
        ReferenceDate = referenceDate;
    }

    public DateTime ReferenceDate { get; }

    public override Expression<Func<ProofOfDisplayEvidence, bool>> ToExpression() =>
        evidence => evidence.ExpirationDate < ReferenceDate;
}
