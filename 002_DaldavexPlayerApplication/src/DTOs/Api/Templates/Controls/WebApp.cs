namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

/// <summary>
/// A placed control naming a web app by id and version, with a hash string, an integer length and a
/// URL.
/// </summary>
public class WebApp : BaseControl
{
    public string WebAppId { get; set; }
    public string VersionId { get; set; }
    public string Hash { get; set; }
    public int Length { get; set; }
    public string Url { get; set; }
}
