/*
 * Lists upload URLs grouped by evidence; the list defaults to an empty sequence when left unset.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class SyncEvidencesResponse
{
    public IEnumerable<EvidenceUploadUrlsResponse> Evidences { get; set; } = Array.Empty<EvidenceUploadUrlsResponse>();
}
