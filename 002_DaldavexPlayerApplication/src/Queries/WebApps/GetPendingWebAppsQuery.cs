/*
 * Returns every stored web app whose download state is Pending, mapped to PendingWebApp DTOs
 * through PendingWebApp.MakeMany. The filter compares DownloadStateId against
 * DownloadStates.Pending.Id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.WebApps;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Domain.SeedWork;
using Mediator;

namespace Daldavex.Player.Application.Queries.WebApps;

public class GetPendingWebAppsQuery : IRequest<List<PendingWebApp>>;

public class GetPendingWebAppsQueryHandler(IWebAppsRepository webAppsRepository) : IRequestHandler<GetPendingWebAppsQuery, List<PendingWebApp>>
{
    public ValueTask<List<PendingWebApp>> Handle(GetPendingWebAppsQuery request, CancellationToken cancellationToken)
    {
        var webApps = PendingWebApp.MakeMany(webAppsRepository
            .List(entity => entity.DownloadStateId == DownloadStates.Pending.Id))
            .ToList();

        return ValueTask.FromResult(webApps);
    }
}
