/*
 * Renders text as a QR code bitmap at error correction level Q, about 25 percent recoverable, with
 * pixelsPerModule pixels per module side, the given colors and a quiet zone border.
 */
using System.Drawing;
using Daldavex.Player.Application.Services.Infrastructure;
using QRCoder;

namespace Daldavex.Player.Infrastructure.Services;

public class QrGeneratorService : IQRGeneratorService
{
    public Bitmap GenerateQRCode(string data, int pixelsPerModule, Color darkColor, Color lightColor)
    {
        var qrGenerator = new QRCodeGenerator();
        var qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
        var qrCode = new QRCode(qrCodeData);
        return qrCode.GetGraphic(pixelsPerModule, darkColor, lightColor, true);
    }
}
