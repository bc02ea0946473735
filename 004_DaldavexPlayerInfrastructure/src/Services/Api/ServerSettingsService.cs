/*
 * Gets the server settings with a GET on the root of v2/serverSettings/.
 */
using Daldavex.Player.Application.DTOs.Api.ServerSettings;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class ServerSettingsService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IServerSettingsService
{
    private new const string BaseUrl = "v2/serverSettings/";
    
    public Task<ServerSettingsResponse> GetServerSettingsAsync()
    {
        return ExecuteGetAsync<ServerSettingsResponse>("/");
    }
}
