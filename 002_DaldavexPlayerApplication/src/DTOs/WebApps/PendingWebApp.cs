/*
 * Projects domain web app models down to just their identifiers.
 */
using Daldavex.Player.Domain.AggregateModels.WebApps;

namespace Daldavex.Player.Application.DTOs.WebApps;

public class PendingWebApp
{
    public Guid WebAppId { get; set; }

    public static PendingWebApp MakeOne(Daldavex.Player.Domain.AggregateModels.WebApps.WebApp model)
    {
        return new PendingWebApp { WebAppId = model.WebAppId };
    }

    /// <summary>
    /// Returns a deferred Select, so the source is enumerated and MakeOne runs again each time the
    /// result is iterated.
    /// </summary>
    public static IEnumerable<PendingWebApp> MakeMany(IEnumerable<Daldavex.Player.Domain.AggregateModels.WebApps.WebApp> webApps)
    {
        return webApps.Select(MakeOne);
    }
}
