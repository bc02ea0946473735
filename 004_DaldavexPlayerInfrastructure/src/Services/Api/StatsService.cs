/*
 * Posts proof-of-play stats, session stats and session details through the rest client registered
 * under the StatsRestClient key. The base path is /, so each method supplies its full path. The
 * replies are read as string arrays and discarded.
 */
using Daldavex.Player.Application.DTOs.Api.Stats;
using Daldavex.Player.Application.DTOs.Stats;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class StatsService([FromKeyedServices("StatsRestClient")] IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, "/"), IStatsService
{
    public async Task SendProofOfPlayStatsAsync(IEnumerable<ProofOfPlayStatRequest> stats)
    {
        // Only this path carries the v2 prefix; the two session paths begin at devices.
        await ExecutePostAsync<IEnumerable<ProofOfPlayStatRequest>, string[]>("v2/devices/stats/proofofplay", stats);
    }

    public async Task SendSessionStatsAsync(IEnumerable<SessionStatRequest> stats)
    {
        await ExecutePostAsync<IEnumerable<SessionStatRequest>, string[]>("devices/stats/sessions", stats);
    }

    public async Task SendSessionStatDetailsAsync(IEnumerable<SessionStatDetailRequest> sessionDetails)
    {
        await ExecutePostAsync<IEnumerable<SessionStatDetailRequest>, string[]>("devices/stats/sessiondetails", sessionDetails);
    }
}
