using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;

/// <summary>
/// Adds nothing to IRepository; evidences are keyed by Guid.
/// </summary>
public interface IProofOfDisplayEvidencesRepository : IRepository<Guid, ProofOfDisplayEvidence>
{
}
