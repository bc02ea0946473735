/*
 * Posts a list of font requests to v2/multimedia/fonts and returns the signed font resources from
 * the reply. No sub-path is given, so the request goes to the base path.
 */
using Daldavex.Player.Application.DTOs.Api.Fonts;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class FontsService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IFontsService
{
    private new const string BaseUrl = "v2/multimedia/fonts";

    public Task<List<SignedFontResourceResponse>> GetFontResourcesAsync(List<FontRequest> request)
    {
        return ExecutePostAsync<List<FontRequest>, List<SignedFontResourceResponse>>(request);
    }
}
