/*
 * Holds one upload URL string, which may be null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Tasks;

public class SignedUrlResponse
{
    public string? UploadUrl { get; set; }
}
