/*
 * Mutable data for a background: an id, a media reference, a media URL and a colour, with no
 * checks.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;
public class Background
{
    public string Id { get; set; }
    public string MediaId { get; set; }
    public string MediaUrl { get; set; }
    public string Color { get; set; }
}
