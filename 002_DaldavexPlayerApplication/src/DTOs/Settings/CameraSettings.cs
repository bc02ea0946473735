/*
 * Per-camera capture settings: source, crop rectangle, timing and source size.
 */
namespace Daldavex.Player.Application.DTOs.Settings;

public class CameraSettings
{
    /// <summary>
    /// A new Guid is generated on every construction. Settings.MakeOne overwrites it with the
    /// stored Id, so only newly created cameras keep the generated one.
    /// </summary>
    public Guid Id { get; set; } = Guid.NewGuid();
    public string Name { get; set; } = string.Empty;
    public string SourceType { get; set; } = string.Empty;
    public string? Url { get; set; }
    public int CropX { get; set; }
    public int CropY { get; set; }
    public int CropWidth { get; set; }
    public int CropHeight { get; set; }
    public int DelaySeconds { get; set; }
    public int TimeoutSeconds { get; set; }
    public int SourceWidth { get; set; }
    public int SourceHeight { get; set; }
}
