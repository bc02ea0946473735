/*
 * Template control naming an input source, with a stretch mode, volume and background.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class InputSource : BaseControl
{
    public string Source { get; set; }
    public string Stretch { get; set; }
    public int Volume { get; set; }
    public string Background { get; set; }
}
