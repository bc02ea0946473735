namespace Daldavex.Player.Application.DTOs.Api.Fonts;

/// <summary>
/// A font file with the signed URL it is downloaded from; FullName is its local file name.
/// </summary>
public class SignedFontResourceResponse
{
    public Guid MultimediaId { get; set; }
    public string Url { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Extension { get; set; } = string.Empty;
    public string Md5 { get; set; } = string.Empty;
    public int Length { get; set; }
    public string FullName => $"{MultimediaId}{Extension}";
}
