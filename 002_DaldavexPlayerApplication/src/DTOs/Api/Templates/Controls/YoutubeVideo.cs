/*
 * A placed control with a video URL that defaults to empty, a volume and a loop flag.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class YoutubeVideo : BaseControl
{
    public string Url { get; set; } = string.Empty;
    public int Volume { get; set; }
    public bool Loop { get; set; }
}
