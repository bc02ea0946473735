namespace Daldavex.Player.Application.DTOs.Api.Multimedia;

/// <summary>
/// A media file with the signed URL it is downloaded from; FullName is its local file name.
/// </summary>
public class SignedMediaResourceResponse
{
    public Guid MultimediaId { get; set; }
    public string Url { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Extension { get; set; } = string.Empty;
    public string Md5 { get; set; } = string.Empty;
    public int Length { get; set; }
    public string FullName => $"{MultimediaId}{Extension}";
}
