/*
 * Batch of evidence confirmations that reports the upload outcome of each capture, set once
 * through its constructor.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class UpdateCaptureUploadStatusRequest(IEnumerable<EvidenceConfirmationRequest> evidences)
{
    public IEnumerable<EvidenceConfirmationRequest> Evidences { get; } = evidences;
}
