/*
 * Builds the list of output areas offered in settings. The first entry spans the bounding box of
 * every screen the display service reports, and one entry per screen follows, with its name,
 * origin and size in the label. The handler runs synchronously and returns an already completed
 * ValueTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetAvailableScreenResolutionsQuery : IRequest<List<AvailableScreenResolution>>;

internal class GetAvailableScreenResolutionsQueryHandler
    : IRequestHandler<GetAvailableScreenResolutionsQuery, List<AvailableScreenResolution>>
{
    private readonly IDisplayService _displayService;

    public GetAvailableScreenResolutionsQueryHandler(IDisplayService displayService)
    {
        _displayService = displayService;
    }

    public ValueTask<List<AvailableScreenResolution>> Handle(GetAvailableScreenResolutionsQuery request, CancellationToken cancellationToken)
    {
        var availableScreens = _displayService.GetAvailableScreens();
        // The combined entry is placed first so it is always at index 0, ahead of the per-screen
        // entries in display service order.
        List<AvailableScreenResolution> screenResolutions =
        [
            BuildScreenResolutionAllScreens(availableScreens)
        ];

        screenResolutions.AddRange(BuildScreenResolutions(availableScreens));

        return ValueTask.FromResult(screenResolutions);
    }

    private static AvailableScreenResolution BuildScreenResolutionAllScreens(List<AvailableScreen> availableScreens)
    {
        // Requires at least one screen, since First() throws on an empty list. Width adds the
        // absolute left offset to the largest Right: screens spanning Left -1920 to Right 1920
        // give left -1920 and width 1920 + 1920 = 3840.
        int left = availableScreens.OrderBy(screen => screen.Left).First().Left;
        int top = availableScreens.OrderBy(screen => screen.Top).First().Top;
        int width = availableScreens.OrderByDescending(screen => screen.Right).First().Right + Math.Abs(left);
        int height = availableScreens.OrderByDescending(screen => screen.Bottom).First().Bottom + Math.Abs(top);

        return new AvailableScreenResolution(Common.Resources.Settings.ResolutionAllScreens, width, height, left, top);
    }

    private static IEnumerable<AvailableScreenResolution> BuildScreenResolutions(List<AvailableScreen> availableScreens)
    {
        return availableScreens.Select(screen =>
            new AvailableScreenResolution($"{screen.Name} | {Common.Resources.Settings.Pivot}: ({screen.Left},{screen.Top}) | {Common.Resources.Settings.Resolution}: {screen.Width}x{screen.Height}", screen.Width, screen.Height, screen.Left, screen.Top));
    }
}
