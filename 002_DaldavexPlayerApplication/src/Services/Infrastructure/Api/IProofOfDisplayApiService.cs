/*
 * Declares the proof-of-display calls: syncing evidences, which returns a response, and reporting
 * a capture's upload status, which returns no result.
 */
using Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IProofOfDisplayApiService
{
    Task<SyncEvidencesResponse> SyncEvidencesAsync(SyncEvidencesRequest request);
    Task UpdateCaptureUploadStatusAsync(
        UpdateCaptureUploadStatusRequest request);
}
