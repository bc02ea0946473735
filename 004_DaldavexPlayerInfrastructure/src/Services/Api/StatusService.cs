/*
 * Sends a heartbeat by PUT to v2/status/beat and returns the server's BeatResponse.
 */
using Daldavex.Player.Application.DTOs.Api.Status;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

public class StatusService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IStatusService
{
    private new const string BaseUrl = "v2/status";
    
    public async Task<BeatResponse> BeatAsync(BeatRequest beatRequest)
    {
        var response = await ExecutePutAsync<BeatRequest, BeatResponse>("beat", beatRequest);
        return response;
    }
}
