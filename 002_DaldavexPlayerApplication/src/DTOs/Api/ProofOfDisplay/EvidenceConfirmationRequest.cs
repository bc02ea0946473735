/*
 * Groups capture confirmations under one evidence identifier for UpdateCaptureUploadStatusRequest;
 * both properties are read-only once constructed.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class EvidenceConfirmationRequest(Guid evidenceId, IEnumerable<CaptureConfirmationRequest> captures)
{
    public Guid EvidenceId { get; } = evidenceId;

    public IEnumerable<CaptureConfirmationRequest> Captures { get; } = captures;
}
