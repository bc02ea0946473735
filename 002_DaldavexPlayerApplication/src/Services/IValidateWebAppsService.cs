/*
 * Validates a possibly null sequence of playlist web app references asynchronously.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;

namespace Daldavex.Player.Application.Services;

public interface IValidateWebAppsService
{
    Task ValidateAsync(IEnumerable<WebAppReference>? webApps);
}
