/*
 * Plain holders for a detected screen and a selectable resolution, with no logic.
 */
namespace Daldavex.Player.Application.DTOs.Settings;

/// <summary>
/// Name is fixed by the primary constructor. Size and edge coordinates are init-only and so set
/// once in an object initializer.
/// </summary>
public class AvailableScreen(string name)
{
    public string Name { get; } = name;
    public int Width { get; init; }
    public int Height { get; init; }
    public int Left { get; init; }
    public int Top { get; init; }
    public int Right { get; init; }
    public int Bottom { get; init; }
}

/// <summary>
/// Every value is supplied through the constructor and is read-only afterwards.
/// </summary>
public class AvailableScreenResolution(
    string name,
    int width,
    int height,
    int pivotX,
    int pivotY)
{
    public string Name { get; } = name;
    public int Width { get; } = width;
    public int Height { get; } = height;
    public int PivotX { get; } = pivotX;
    public int PivotY { get; } = pivotY;
}
