using System.IO;
using System.Windows.Media.Imaging;
using Daldavex.Player.Application.Services.Presentation;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace Daldavex.Player.Services;

/// <summary>
/// Turns System.Drawing bitmaps into WPF image sources and parses colour strings.
/// </summary>
public class DrawingService : IDrawingService
{
    /// <summary>
    /// Returns a frozen BitmapSource, so it can be shown from any thread.
    /// </summary>
    public object BitmapToImageSource(Bitmap bitmap)
    {
        using var stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Png);
        stream.Position = 0;

        var image = new BitmapImage();
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = stream;
        image.EndInit();
        image.Freeze();
        return image;
    }

    /// <summary>
    /// Accepts HTML colour strings: "#RRGGBB", "#RGB" and colour names such as "white".
    /// </summary>
    public Color ParseColor(string cssColor)
    {
        return ColorTranslator.FromHtml(cssColor);
    }
}
