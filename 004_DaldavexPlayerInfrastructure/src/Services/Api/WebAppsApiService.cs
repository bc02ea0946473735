/*
 * Posts a list of web app ids to the v2/webapps base path and returns the signed web app resources
 * from the reply.
 */
using Daldavex.Player.Application.DTOs.Api.WebApps;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class WebAppsApiService(IApiRestClient apiRestClient) 
    : ApiRestClientService(apiRestClient, BaseUrl), IWebAppsApiService
{
    private new const string BaseUrl = "v2/webapps";
    
    public Task<List<SignedWebAppResourceResponse>> GetWebAppResourcesAsync(List<Guid> webAppIds)
    {
        return ExecutePostAsync<List<Guid>, List<SignedWebAppResourceResponse>>(webAppIds);
    }
}
