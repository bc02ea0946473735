/*
 * Declares three batch uploads of statistics, for proof-of-play stats, session stats and session
 * stat details; each takes a sequence and returns no result.
 */
using Daldavex.Player.Application.DTOs.Api.Stats;
using Daldavex.Player.Application.DTOs.Stats;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IStatsService
{
    Task SendProofOfPlayStatsAsync(
        IEnumerable<ProofOfPlayStatRequest> stats);

    Task SendSessionStatsAsync(
        IEnumerable<SessionStatRequest> stats);

    Task SendSessionStatDetailsAsync(
        IEnumerable<SessionStatDetailRequest> sessionDetails);
}
