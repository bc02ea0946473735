/*
 * Answers the web app settings query by returning the map the web apps service produces, wrapped
 * in a completed ValueTask. The handler adds no filtering or copying of its own.
 */
using Mediator;
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetWebAppSettingsQueryHandler : IRequestHandler<GetWebAppSettingsQuery, Dictionary<string, string>>
{
    private readonly IWebAppsService _webAppsService;

    public GetWebAppSettingsQueryHandler(IWebAppsService webAppsService)
    {
        _webAppsService = webAppsService;
    }
    public ValueTask<Dictionary<string, string>> Handle(GetWebAppSettingsQuery request, CancellationToken cancellationToken)
    {
        return ValueTask.FromResult(_webAppsService.GetWebAppSettings());
    }
}
