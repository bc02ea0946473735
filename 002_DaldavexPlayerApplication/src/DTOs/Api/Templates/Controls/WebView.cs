/*
 * A placed web page control with a URL, transparency, zoom and zoom-control settings, desktop and
 * keyboard flags, an after-load script, a session persistence flag and a bound URL.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class WebView : BaseControl
{
    public bool IsTransparent { get; set; }
    public string Url { get; set; } = string.Empty;
    public bool ZoomControl { get; set; }
    public int Zoom { get; set; }
    public bool DesktopVersion { get; set; }
    public bool ShowKeyboard { get; set; }
    /// <summary>
    /// The script is held as a plain string that defaults to empty.
    /// </summary>
    public string AfterLoadScript { get; set; } = string.Empty;
    public bool PersistSession { get; set; }
    public string BoundUrl { get; set; } = string.Empty;
}
