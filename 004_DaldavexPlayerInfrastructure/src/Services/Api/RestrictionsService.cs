/*
 * Sends the restrictions by PUT to the v2/restrictions base path. The reply is typed as object and
 * not returned, so the task only marks completion.
 */
using Daldavex.Player.Application.DTOs.Api.Restrictions;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class RestrictionsService(IApiRestClient apiRestClient) : ApiRestClientService(apiRestClient, BaseUrl),
    IRestrictionsService
{
    private new const string BaseUrl = "v2/restrictions";
    
    public Task UpdateRestrictionsAsync(IEnumerable<RestrictionRequest> restrictions)
    {
        return ExecutePutAsync<IEnumerable<RestrictionRequest>, object>("", restrictions);
    }
}
