using Daldavex.Player.Application.DTOs.Cameras;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Commands.Cameras;

/// <summary>
/// Takes a single JPEG preview snapshot from a Proof-of-Display camera without persisting it
/// or sending it to the server. Backs the Settings page "capture test snapshot" action.
/// </summary>
public record CaptureCameraSnapshotCommand(CameraSettings Camera) : IRequest<CameraSnapshotResult>;

/// <summary>
/// Delegates to the proof-of-display service's preview capture, which neither stores the image nor
/// uploads it.
/// </summary>
internal class CaptureCameraSnapshotCommandHandler : IRequestHandler<CaptureCameraSnapshotCommand, CameraSnapshotResult>
{
    private readonly IProofOfDisplayService proofOfDisplayService;

    public CaptureCameraSnapshotCommandHandler(IProofOfDisplayService proofOfDisplayService)
    {
        this.proofOfDisplayService = proofOfDisplayService;
    }

    public async ValueTask<CameraSnapshotResult> Handle(CaptureCameraSnapshotCommand request, CancellationToken cancellationToken)
    {
        // Cancellation is not passed on, so a started capture runs until the service returns.
        return await proofOfDisplayService.CapturePreviewAsync(request.Camera);
    }
}
