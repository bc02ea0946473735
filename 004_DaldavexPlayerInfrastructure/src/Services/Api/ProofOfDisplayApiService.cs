/*
 * Sends proof-of-display data under v2/proofOfDisplay/. Evidences are posted to the sync path and
 * the reply is returned. Capture upload status is sent by PUT to captures/uploadStatus, and no
 * reply is read.
 */
using Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class ProofOfDisplayApiService(IApiRestClient apiRestClient) : ApiRestClientService(apiRestClient, BaseUrl), IProofOfDisplayApiService
{
    private new const string BaseUrl = "v2/proofOfDisplay/";
    
    public async Task<SyncEvidencesResponse> SyncEvidencesAsync(SyncEvidencesRequest request)
    {
        return await ExecutePostAsync<SyncEvidencesRequest, SyncEvidencesResponse>("sync", request);
    }

    public async Task UpdateCaptureUploadStatusAsync(UpdateCaptureUploadStatusRequest request)
    {
        await ExecutePutAsync<UpdateCaptureUploadStatusRequest>("captures/uploadStatus", request);
    }
}
