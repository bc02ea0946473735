/*
 * Slider control whose Media list starts empty, so GetMediaIds can enumerate a freshly built
 * instance without a null check.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class MediaSlider : BaseControl
{
    public int Volume { get; set; }
    public string Background { get; set; }
    public string Url { get; set; }
    public string Stretch { get; set; }
    public List<Media> Media { get; set; } = new();
    public string Action { get; set; }
}
