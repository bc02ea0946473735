/*
 * Server reply for one evidence that lists an upload URL per capture; the capture list defaults to
 * empty rather than null.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class EvidenceUploadUrlsResponse
{
    public Guid EvidenceId { get; set; }

    public IEnumerable<CaptureUploadUrlResponse> Captures { get; set; } = Array.Empty<CaptureUploadUrlResponse>();
}
