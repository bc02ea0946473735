/*
 * Matches every evidence without any condition and limits the result through the base paging
 * values: the first page, with limit entries per page.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences.Specifications;

public sealed class CompletedProofOfDisplayEvidencesSpecification : Specification<ProofOfDisplayEvidence>
{
    public CompletedProofOfDisplayEvidencesSpecification(int limit)
    {
        PageNumber = 1;
        PageSize = limit;
    }

    public override Expression<Func<ProofOfDisplayEvidence, bool>> ToExpression() =>
        evidence => true;
}
