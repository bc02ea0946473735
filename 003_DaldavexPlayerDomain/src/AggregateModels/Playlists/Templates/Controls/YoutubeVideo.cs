/*
 * Template control holding a video URL, a volume and a loop flag.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class YoutubeVideo : BaseControl
{
    public string Url { get; set; }
    public int Volume { get; set; }
    public bool Loop { get; set; }
}
