/*
 * Renders text as a QR bitmap with a given module size in pixels and given dark and light colors.
 */
using System.Drawing;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IQRGeneratorService
{
    Bitmap GenerateQRCode(string data, int pixelsPerModule, Color darkColor, Color lightColor);
}
