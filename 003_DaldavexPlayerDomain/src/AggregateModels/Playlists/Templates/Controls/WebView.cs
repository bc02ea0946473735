/*
 * Template control for showing a URL, with transparency, zoom, desktop-mode, keyboard and session
 * flags, an after-load script string and a bound URL.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class WebView : BaseControl
{
    public string Url { get; set; }
    public bool IsTransparent { get; set; }
    public bool ZoomControl { get; set; }
    public int Zoom { get; set; }
    public bool DesktopVersion { get; set; }
    public bool ShowKeyboard { get; set; }
    public bool PersistSession { get; set; }
    public string AfterLoadScript { get; set; }
    public string BoundUrl { get; set; }
}
