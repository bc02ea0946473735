/*
 * Holds the display settings shared by QueueViewer and QueueViewerV2, added on top of base
 * placement: font, color, alignment, which columns to show and in what order, a display time, a
 * sound media id and a theme.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class BaseQueueViewer : BaseControl
{
    public double FontSize { get; set; }
    public string FontColor { get; set; }
    public string FontFamily { get; set; }
    public string Background { get; set; }
    public bool Bold { get; set; }
    public bool Italic { get; set; }
    public string TextAlign { get; set; }
    public bool CallOnFullScreen { get; set; }
    public bool UseDaldavexStyles { get; set; }
    public string SoundMediaId { get; set; }
    public bool ShowHeaders { get; set; }
    public bool ShowModules { get; set; }
    public bool ShowTurns { get; set; }
    public bool ShowServices { get; set; }
    /// <summary>
    /// Modules, Turns and ColumnsOrder are kept as raw strings, and this type does no parsing or
    /// checking of them.
    /// </summary>
    public string Modules { get; set; }
    public string Turns { get; set; }
    public string ColumnsOrder { get; set; }
    public int DisplayTime { get; set; }
    public string Theme { get; set; }
}
