/*
 * A placed control holding an ordered list of Media entries that starts empty, plus volume,
 * background, URL, stretch and action.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class MediaSlider : BaseControl
{
    public List<Media> Media { get; set; } = [];
    public int Volume { get; set; }
    public string Background { get; set; }
    public string Url { get; set; }
    public string Stretch { get; set; }
    public string Action { get; set; }
}
