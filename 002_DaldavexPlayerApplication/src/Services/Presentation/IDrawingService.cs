using System.Drawing;

namespace Daldavex.Player.Application.Services.Presentation;

/// <summary>
/// Provides color and bitmap conversion helpers used by
/// presentation-layer rendering.
/// </summary>
public interface IDrawingService
{
    /// <summary>
    /// Converts a System.Drawing.Bitmap to a UI-specific image source.
    /// </summary>
    /// <param name="bitmap">Source bitmap from System.Drawing.</param>
    /// <returns>
    /// An object representing an image source appropriate for the
    /// target presentation framework.
    /// </returns>
    object BitmapToImageSource(Bitmap bitmap);

    /// <summary>
    /// Parses a CSS color string into a System.Drawing.Color.
    /// </summary>
    /// <param name="cssColor">CSS color string to parse.</param>
    /// <returns>
    /// A System.Drawing.Color representing the parsed color.
    /// </returns>
    Color ParseColor(string cssColor);
}
