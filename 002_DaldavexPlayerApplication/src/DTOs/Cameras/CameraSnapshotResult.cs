/*
 * A snapshot outcome holding a success flag, the raw image bytes, and a width and height that
 * default to 0.
 */
namespace Daldavex.Player.Application.DTOs.Cameras;

public record CameraSnapshotResult(bool Success, byte[] ImageData, int Width = 0, int Height = 0);
