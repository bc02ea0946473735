/*
 * Posts media playback events to "/media" through the keyed client registered as
 * "AudienceMeasurementRestClient" rather than the default one, leaves the base path at "/", and
 * reads no response body.
 */
using Daldavex.Player.Application.DTOs.Api.Stats;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class AudienceMeasurementService : ApiRestClientService, IAudienceMeasurementService
{
    public AudienceMeasurementService([FromKeyedServices("AudienceMeasurementRestClient")]
        IApiRestClient apiRestClient) : base(apiRestClient)
    {
    }

    public async Task NotifyMediaPlaybackAsync(MediaPlaybackRequest request)
    {
        await ExecutePostAsync("/media", request);
    }
}
