/*
 * Immutable result naming one screenshot, its id and whether the capture worked.
 */
namespace Daldavex.Player.Application.DTOs.Task;

public record ScreenshotCaptureResult(string CaptureName, Guid CaptureId, bool Success);
