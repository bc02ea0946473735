/*
 * Wraps evidence entries into one batch; its counterpart SyncEvidencesResponse carries upload URLs
 * per evidence.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class SyncEvidencesRequest(IEnumerable<SyncEvidenceItemRequest> evidences)
{
    public IEnumerable<SyncEvidenceItemRequest> Evidences { get; } = evidences;
}
