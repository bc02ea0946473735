/*
 * Mediator notification that passes a sequence of WebAppReference values to its handlers.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Playlists.Events;

public class WebAppResourcesChangedEvent : INotification
{
    public WebAppResourcesChangedEvent(IEnumerable<WebAppReference> webApps)
    {
        WebApps = webApps;
    }

    public IEnumerable<WebAppReference> WebApps { get; }
}
