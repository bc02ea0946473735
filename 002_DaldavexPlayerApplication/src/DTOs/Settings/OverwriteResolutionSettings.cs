/*
 * Read-only subset of Settings describing a pivot point and a forced width and height, plus the
 * flag that turns the override on.
 */
namespace Daldavex.Player.Application.DTOs.Settings;

public class OverwriteResolutionSettings
{
    /// <summary>
    /// Parameters come in the order width then height. The copy constructor below passes them in
    /// that same order.
    /// </summary>
    public OverwriteResolutionSettings(
        int pivotX,
        int pivotY,
        int width,
        int height,
        bool overwriteResolution)
    {
        PivotX = pivotX;
        PivotY = pivotY;
        Height = height;
        Width = width;
        OverwriteResolution = overwriteResolution;
    }

    /// <summary>
    /// Lifts the five resolution fields out of a full Settings, so callers do not have to pick them
    /// one by one.
    /// </summary>
    public OverwriteResolutionSettings(Settings settings) : this(
        settings.PivotX,
        settings.PivotY,
        settings.Width,
        settings.Height,
        settings.OverwriteResolution)
    {}

    public int PivotX { get; }
    public int PivotY { get; }
    public int Height { get; }
    public int Width { get; }
    public bool OverwriteResolution { get; }
}
