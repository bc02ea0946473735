/*
 * Describes where and how to show a native web view: URL, zoom, position, size, an optional
 * post-load script and a zoom-control flag.
 */
namespace Daldavex.Player.Application.DTOs.WebMessages;

public class ShowNativeWebViewMessage
{
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to 100 when the sender leaves zoom out.
    /// </summary>
    public double Zoom { get; set; } = 100;

    public double X { get; set; }

    public double Y { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public string? AfterLoadScript { get; set; }

    public bool ZoomControl { get; set; }
}
