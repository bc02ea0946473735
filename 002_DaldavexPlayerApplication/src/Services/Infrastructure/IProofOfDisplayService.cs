using Daldavex.Player.Application.DTOs.Cameras;
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IProofOfDisplayService
{
    /// <summary>
    /// Captures to filePath, unlike the preview which keeps nothing.
    /// </summary>
    Task<CameraCaptureResult> CaptureAsync(CameraSettings camera, string filePath);
    /// <summary>
    /// Takes a single JPEG preview image from the camera without persisting it. The picture is
    /// processed locally and is never sent to the server. Backs the Settings page test action.
    /// </summary>
    Task<CameraSnapshotResult> CapturePreviewAsync(CameraSettings camera);
}
