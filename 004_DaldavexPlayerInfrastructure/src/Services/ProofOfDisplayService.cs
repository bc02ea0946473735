using System.Drawing;
using System.Drawing.Imaging;
using Daldavex.Player.Application.DTOs.Cameras;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// Takes camera snapshots as JPEG. The capture delay is not applied here: the callers wait
/// themselves, capped to the playing item's duration.
/// </summary>
public class ProofOfDisplayService : IProofOfDisplayService
{
    private const long JpegQuality = 90;

    private readonly ICameraSnapshotClient _cameraSnapshotClient;
    private readonly ILoggerService _loggerService;

    public ProofOfDisplayService(ICameraSnapshotClient cameraSnapshotClient, ILoggerService loggerService)
    {
        _cameraSnapshotClient = cameraSnapshotClient;
        _loggerService = loggerService;
    }

    /// <summary>
    /// Writes the camera's crop of the frame to filePath. Failures are logged and reported in the
    /// result, never thrown.
    /// </summary>
    public async Task<CameraCaptureResult> CaptureAsync(CameraSettings camera, string filePath)
    {
        try
        {
            var imageData = await GetFrameAsync(camera);

            using var imageStream = new MemoryStream(imageData);
            using var image = Image.FromStream(imageStream);
            var cropArea = GetCropArea(camera, image.Width, image.Height);

            using var cropped = new Bitmap(cropArea.Width, cropArea.Height);
            using (var graphics = Graphics.FromImage(cropped))
            {
                graphics.DrawImage(image, new Rectangle(0, 0, cropArea.Width, cropArea.Height), cropArea, GraphicsUnit.Pixel);
            }

            using var fileStream = File.Create(filePath);
            SaveJpeg(cropped, fileStream);

            return new CameraCaptureResult(true, filePath, camera.Url ?? string.Empty);
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Capturing camera '{camera.Name}' ({camera.Url}) to {filePath}", ex);
            return new CameraCaptureResult(false, filePath, camera.Url ?? string.Empty);
        }
    }

    /// <summary>
    /// The whole frame, uncropped, with its size: the settings page draws the crop over it and
    /// takes that size as the camera's source resolution.
    /// </summary>
    public async Task<CameraSnapshotResult> CapturePreviewAsync(CameraSettings camera)
    {
        try
        {
            var imageData = await GetFrameAsync(camera);

            using var imageStream = new MemoryStream(imageData);
            using var image = Image.FromStream(imageStream);
            using var jpegStream = new MemoryStream();
            SaveJpeg(image, jpegStream);

            return new CameraSnapshotResult(true, jpegStream.ToArray(), image.Width, image.Height);
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Capturing camera preview ({camera.Url})", ex);
            return new CameraSnapshotResult(false, []);
        }
    }

    /// <summary>
    /// A network_stream camera sends an MJPEG stream, which never ends, so its first frame is used;
    /// any other source type is an HTTP snapshot.
    /// </summary>
    private Task<byte[]> GetFrameAsync(CameraSettings camera) =>
        camera.SourceType == "network_stream"
            ? _cameraSnapshotClient.ReadStreamFrameAsync(camera.Url ?? string.Empty, camera.TimeoutSeconds)
            : _cameraSnapshotClient.DownloadAsync(camera.Url ?? string.Empty, camera.TimeoutSeconds);

    /// <summary>
    /// The crop is kept in source pixels; a frame of another size gets it scaled, e.g. a crop of
    /// 960 on a 1920 source is 640 on a 1280 frame. No crop, or one outside the frame, keeps the
    /// whole frame.
    /// </summary>
    private static Rectangle GetCropArea(CameraSettings camera, int imageWidth, int imageHeight)
    {
        var frame = new Rectangle(0, 0, imageWidth, imageHeight);
        if (camera.CropWidth <= 0 || camera.CropHeight <= 0)
        {
            return frame;
        }

        var scaleX = camera.SourceWidth > 0 ? (double)imageWidth / camera.SourceWidth : 1;
        var scaleY = camera.SourceHeight > 0 ? (double)imageHeight / camera.SourceHeight : 1;
        var cropArea = Rectangle.Round(new RectangleF(
            (float)(camera.CropX * scaleX), (float)(camera.CropY * scaleY),
            (float)(camera.CropWidth * scaleX), (float)(camera.CropHeight * scaleY)));

        cropArea.Intersect(frame);
        return cropArea.Width > 0 && cropArea.Height > 0 ? cropArea : frame;
    }

    private static void SaveJpeg(Image image, Stream stream)
    {
        var jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        using var encoderParameters = new EncoderParameters(1);
        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, JpegQuality);
        image.Save(stream, jpegCodec, encoderParameters);
    }
}
