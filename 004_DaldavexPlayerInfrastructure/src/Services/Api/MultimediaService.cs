/*
 * Posts a list of media requests to v2/multimedia and returns the signed media resources from the
 * reply. No sub-path is given, so the request goes to the base path.
 */
using Daldavex.Player.Application.DTOs.Api.Multimedia;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class MultimediaService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IMultimediaService
{
    private new const string BaseUrl = "v2/multimedia";
    
    public Task<List<SignedMediaResourceResponse>> GetMediaResourcesAsync(List<MediaRequest> request)
    {
        return ExecutePostAsync<List<MediaRequest>, List<SignedMediaResourceResponse>>(request);
    }
}
