/*
 * Reads the device settings from v2/settings/ and writes them back by PUT. The whole settings go
 * to the base path and the endpoint setting goes to its endpoint sub-path. Each PUT returns the
 * bool from the reply.
 */
using Daldavex.Player.Application.DTOs.Api.Settings;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class SettingsService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), ISettingsService
{
    private new const string BaseUrl = "v2/settings/";
    
    public Task<GetSettingsResponse> GetSettingsAsync()
    {
        return ExecuteGetAsync<GetSettingsResponse>("/");
    }

    public Task<bool> UpdateSettingsAsync(UpdateSettingsRequest request)
    {
        return ExecutePutAsync<UpdateSettingsRequest, bool>("", request);
    }

    public Task<bool> UpdateEndpointSettingAsync(UpdateEndpointSettingRequest request)
    {
        return ExecutePutAsync<UpdateEndpointSettingRequest, bool>("endpoint", request);
    }
}
