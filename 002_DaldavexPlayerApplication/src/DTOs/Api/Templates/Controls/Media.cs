/*
 * One placed media entry with media id, MediaUrl and Url, a type, volume, effect, integer start
 * and duration, and a stretch mode; MediaSlider holds a list of these.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class Media : BaseControl
{
    public string MediaId { get; set; }
    public string MediaUrl { get; set; }
    public string Url { get; set; }
    public string Type { get; set; }
    public int Volume { get; set; }
    public string Effect { get; set; }
    public int Start { get; set; }
    public int Duration { get; set; }
    public string Stretch { get; set; }
}
