/*
 * A capture outcome holding a success flag, the saved file path and an optional camera URL that
 * defaults to null.
 */
namespace Daldavex.Player.Application.DTOs.Cameras;

public record CameraCaptureResult(bool Success, string FilePath, string CameraUrl = null);
