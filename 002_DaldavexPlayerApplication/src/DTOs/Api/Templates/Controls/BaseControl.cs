/*
 * Holds the placement data shared by template controls: id, position, size and stacking order.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class BaseControl
{
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// The JSON keys X and Y map onto Left and Top, so payloads must use X and Y for position.
    /// </summary>
    [JsonProperty("X")]
    public int Left { get; set; }
    [JsonProperty("Y")]
    public int Top { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public int ZIndex { get; set; }
}
