/*
 * Declares a batch call that maps a list of web app ids to signed web app resource responses.
 */
using Daldavex.Player.Application.DTOs.Api.WebApps;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IWebAppsApiService
{
    Task<List<SignedWebAppResourceResponse>> GetWebAppResourcesAsync(
        List<Guid> webAppIds);
}
