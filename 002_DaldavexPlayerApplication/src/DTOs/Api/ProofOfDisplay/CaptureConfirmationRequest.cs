/*
 * Read-only report of whether one capture, named by its identifier, succeeded; both values are
 * fixed at construction.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class CaptureConfirmationRequest(Guid captureId, bool succeeded)
{
    public Guid CaptureId { get; } = captureId;

    public bool Succeeded { get; } = succeeded;
}
