/*
 * Links a capture identifier to the URL given for uploading it; the URL defaults to an empty
 * string.
 */
namespace Daldavex.Player.Application.DTOs.Api.ProofOfDisplay;

public class CaptureUploadUrlResponse
{
    public Guid CaptureId { get; set; }

    public string UploadUrl { get; set; } = string.Empty;
}
