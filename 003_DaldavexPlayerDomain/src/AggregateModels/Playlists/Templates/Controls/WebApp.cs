/*
 * Template control referencing a web app by id and version, with a hash, length and URL.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class WebApp : BaseControl
{
    public string WebAppId { get; set; }
    public string VersionId { get; set; }
    public string Hash { get; set; }
    public int Length { get; set; }
    public string Url { get; set; }
}
