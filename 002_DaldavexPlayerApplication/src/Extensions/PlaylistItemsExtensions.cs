/*
 * Collects the web apps used by playlist items into references, one per web app id. Items without
 * web apps and apps with an empty id are skipped. For a repeated id, the last occurrence in item
 * order wins. A missing version or hash becomes an empty string.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

namespace Daldavex.Player.Application.Extensions;

public static class PlaylistItemsExtensions
{
    public static List<WebAppReference> ToWebAppReferences(this IEnumerable<Item> items)
    {
        // Guid.Parse throws for a non-empty id that is not a GUID, so one such id fails the whole
        // call.
        return items.SelectMany(item => item.Controls.WebApps ?? new List<WebApp>())
                    .Where(webApp => !string.IsNullOrEmpty(webApp.WebAppId))
                    .GroupBy(webApp => webApp.WebAppId)
                    .Select(group => group.Last())
                    .Select(webApp => new WebAppReference(
                                                            Guid.Parse(webApp.WebAppId),
                                                            webApp.VersionId ?? string.Empty,
                                                            webApp.Hash ?? string.Empty,
                                                            webApp.Length))
                    .ToList();
    }
}
