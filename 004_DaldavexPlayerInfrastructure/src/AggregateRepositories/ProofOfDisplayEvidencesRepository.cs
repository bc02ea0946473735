/*
 * Stores ProofOfDisplayEvidence aggregates through the shared AggregateContext, keyed by Guid.
 * This type adds nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class ProofOfDisplayEvidencesRepository : BaseRepository<Guid, ProofOfDisplayEvidence>, IProofOfDisplayEvidencesRepository
    {
        public ProofOfDisplayEvidencesRepository(AggregateContext db) : base(db)
        {
        }
    }
}
