/*
 * Declares one asynchronous call that sends a sequence of restriction requests and returns no
 * result.
 */
using Daldavex.Player.Application.DTOs.Api.Restrictions;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IRestrictionsService
{
    Task UpdateRestrictionsAsync(
        IEnumerable<RestrictionRequest> restrictions);
}
