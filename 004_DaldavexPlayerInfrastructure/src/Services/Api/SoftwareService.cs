/*
 * Gets one software entry from v2/software, using the numeric id as the path segment.
 */
using Daldavex.Player.Application.DTOs.Api.Software;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class SoftwareService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), ISoftwareService
{
    private new const string BaseUrl = "v2/software";
    
    public async Task<SoftwareResponse> GetSoftwareByIdAsync(int id)
    {
        var response = await ExecuteGetAsync<SoftwareResponse>(id.ToString());
        return response;
    }
}
